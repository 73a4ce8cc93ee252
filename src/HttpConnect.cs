/*
 * Wraps one shared HttpClient in Unity coroutines: each request polls its Task every frame and
 * then reports through callbacks, so callers must run the enumerator as a coroutine. Response
 * bodies are parsed with Newtonsoft into plain dictionaries, lists and primitive values, and the
 * static helpers pull typed values or constructed objects out of those dictionaries.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using UnityEngine;

/// <summary>
/// サーバー通信。リクエストをゲーム設定のサーバーアドレスへ送り、応答を辞書に読み込む
/// </summary>
public class HttpConnect
{
	/// <summary>接続先サーバーのアドレス（起動側・テストが設定する）</summary>
	public static string serverUrl = "http://127.0.0.1:8080/";

	/// <summary>
	/// Shared by every request, each limited to 30 seconds.
	/// </summary>
	private static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(30) };

	/// <summary>
	/// API にリクエストボディを JSON で送る。応答の本文と、それを読み込んだ辞書を返す。
	/// 通信自体が失敗したら onError に理由を渡す
	/// </summary>
	public IEnumerator HttpRequest(string _api, object _body, Action<string, Dictionary<string, object>> _onResponse, Action<string> _onError)
	{
		string json = JsonFx.Json.JsonWriter.Serialize(_body);
		HttpContent content = new StringContent(json, Encoding.UTF8, "application/json");
		// Joins serverUrl and the API with exactly one slash, whether or not serverUrl ends in
		// one.
		Task<HttpResponseMessage> task = client.PostAsync(serverUrl.TrimEnd('/') + "/" + _api, content);
		while (!task.IsCompleted)
		{
			yield return null;
		}
		if (task.IsFaulted || task.IsCanceled)
		{
			// Canceled tasks, which include timeouts, carry no exception, so the message is
			// "canceled".
			_onError(task.Exception != null ? task.Exception.GetBaseException().Message : "canceled");
			yield break;
		}

		HttpResponseMessage response = task.Result;
		Task<string> read = response.Content.ReadAsStringAsync();
		while (!read.IsCompleted)
		{
			yield return null;
		}
		if (read.IsFaulted)
		{
			_onError(read.Exception.GetBaseException().Message);
			yield break;
		}

		Dictionary<string, object> result = ToDictionary(read.Result);
		if (result == null)
		{
			// 本文が読めない応答は HTTP のステータスだけを伝える
			result = new Dictionary<string, object>();
			result["status_code"] = (long)response.StatusCode;
			result["reason_phrase"] = response.ReasonPhrase;
		}
		else if (!result.ContainsKey("status_code"))
		{
			// A status_code inside the body takes precedence over the HTTP status.
			result["status_code"] = (long)response.StatusCode;
		}
		// Non-success HTTP statuses still arrive here, with the raw body alongside the dictionary.
		_onResponse(read.Result, result);
	}

	/// <summary>画像をダウンロードしてテクスチャにする</summary>
	public IEnumerator HttpDownLoad(string _url, Action<Texture2D> _onSuccess, Action<string> _onFailed)
	{
		Task<HttpResponseMessage> task = client.GetAsync(_url);
		while (!task.IsCompleted)
		{
			yield return null;
		}
		// Unlike HttpRequest, a non-success HTTP status counts as failure; the checks
		// short-circuit before Result is read.
		if (task.IsFaulted || task.IsCanceled || !task.Result.IsSuccessStatusCode)
		{
			_onFailed(task.IsFaulted ? task.Exception.GetBaseException().Message : "download failed: " + _url);
			yield break;
		}
		Task<byte[]> read = task.Result.Content.ReadAsByteArrayAsync();
		while (!read.IsCompleted)
		{
			yield return null;
		}
		if (read.IsFaulted)
		{
			_onFailed(read.Exception.GetBaseException().Message);
			yield break;
		}
		// LoadImage resizes the texture to the decoded image, so the initial 2x2 size does not
		// matter.
		Texture2D texture = new Texture2D(2, 2);
		texture.LoadImage(read.Result);
		_onSuccess(texture);
	}

	/// <summary>JSON 文字列を辞書（入れ子は辞書とリスト）に読み込む。読めなければ null</summary>
	public static Dictionary<string, object> ToDictionary(string _json)
	{
		JObject obj;
		try
		{
			// Malformed text or a root that is not an object throws a JsonException here, and both
			// return null.
			obj = JObject.Parse(_json);
		}
		catch (JsonException)
		{
			return null;
		}
		return (Dictionary<string, object>)ToObject(obj);
	}

	private static object ToObject(JToken _token)
	{
		switch (_token.Type)
		{
			case JTokenType.Object:
				Dictionary<string, object> dic = new Dictionary<string, object>();
				foreach (JProperty property in ((JObject)_token).Properties())
				{
					dic[property.Name] = ToObject(property.Value);
				}
				return dic;
			case JTokenType.Array:
				List<object> list = new List<object>();
				foreach (JToken item in (JArray)_token)
				{
					list.Add(ToObject(item));
				}
				return list;
			case JTokenType.Null:
			case JTokenType.Undefined:
				return null;
			default:
				// Primitives come out as JValue.Value, so JSON integers arrive as long and
				// decimals as double.
				return ((JValue)_token).Value;
		}
	}

	/// <summary>辞書から key の値を T にして返す。無ければ既定値</summary>
	public static T DeserializeObjectToKeyword<T>(Dictionary<string, object> _dic, string _key)
	{
		if (_dic == null || !_dic.ContainsKey(_key) || _dic[_key] == null)
		{
			return default(T);
		}
		object value = _dic[_key];
		// An exact type match returns directly; a long stored for T int falls through to
		// ChangeType.
		if (value is T)
		{
			return (T)value;
		}
		if (typeof(T) == typeof(DateTime))
		{
			// Strings parse as dates with invariant culture; values already DateTime were returned
			// above.
			return (T)(object)DateTime.Parse(value.ToString(), System.Globalization.CultureInfo.InvariantCulture);
		}
		if (typeof(T) == typeof(string))
		{
			return (T)(object)Convert.ToString(value, System.Globalization.CultureInfo.InvariantCulture);
		}
		// ChangeType throws for values that cannot convert, such as a list requested as int.
		return (T)Convert.ChangeType(value, typeof(T), System.Globalization.CultureInfo.InvariantCulture);
	}

	/// <summary>辞書の key にある入れ子のオブジェクトから T を作る。無ければ既定値</summary>
	public static T DeserializeObjectToSingle<T>(Dictionary<string, object> _dic, string _key)
	{
		if (_dic == null || !_dic.ContainsKey(_key) || _dic[_key] == null)
		{
			return default(T);
		}
		return Net.Generic.Construct<T, object>(_dic[_key]);
	}
}
