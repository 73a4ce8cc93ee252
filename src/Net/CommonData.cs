/*
 * Holds the shared header of a server response: server date, an HTTP-like status code and phrase,
 * a dialog message, an error string, two asset revision numbers, and achievement ids with a badge
 * count. It can be filled at construction from a parsed dictionary, or refilled later through
 * BaseInitialize, which reads the same keys. Neither path reads achievement_id_list or
 * achievement_badge_count, so those keep whatever values they already had.
 */
namespace Net{
using System.Collections.Generic;
using System;
	/// <summary>
	/// レスポンスヘッダー共通取得情報クラス.
	/// </summary>
	public class CommonData 
	{
		/// <summary>
		/// 発信日時（サーバーシステム日時）.
		/// </summary>
		public DateTime date;
		
		/// <summary>
		/// ステータス情報.HTTPのリターンコードと同等の情報が入ります.
		/// </summary>
		public int status_code;
		
		/// <summary>
		/// ステータス文言.HTTPのリターンワードと同等の情報が入ります.
		/// </summary>
		public string reason_phrase;

		/// <summary>
		/// 本処理状態時のシステムメッセージ.
		/// </summary>
		public DialogData dialog_message;
		
		/// <summary>
		/// 通信エラーの発生時にクライアントが出力する文字列/Webの場合はException,/PHPの場合はValidationが入る.
		/// </summary>
		public string error_message;

		/// <summary>
		/// メインアセットリビジョン.
		/// </summary>
		public int main_revision;

		/// <summary>
		/// アセットバンドルリビジョン.
		/// </summary>
		public int assetbundle_revision;
		
		/// <summary>
		/// 取得可能なアチーブメントのID配列.
		/// </summary>
		public List<uint>	achievement_id_list;

		/// <summary>
		/// 取得可能なアチーブメントのバッジ数.
		/// </summary>
		public uint	achievement_badge_count;

		/// <summary>
		/// コンストラクタ.
		/// </summary>
		public CommonData()
		{
			Initialize();
		}
		
		/// <summary>
		/// コンストラクタ.
		/// </summary>
		/// <param name="_value">Value.</param>
		public CommonData(object _value)
		{
			// If _value is not a Dictionary<string, object>, result becomes null instead of
			// throwing, and every read below gets that null.
			var result = _value as Dictionary<string, object>;
			this.date = HttpConnect.DeserializeObjectToKeyword<DateTime>( result, "date" );
			this.status_code = HttpConnect.DeserializeObjectToKeyword<int>( result, "status_code" );
			this.reason_phrase = HttpConnect.DeserializeObjectToKeyword<string>( result, "reason_phrase" );
			// The dialog is read as a nested object through DeserializeObjectToSingle, unlike the
			// plain keyword reads used for the other fields.
			this.dialog_message = HttpConnect.DeserializeObjectToSingle<DialogData>( result, "dialog_message" );
			this.error_message = HttpConnect.DeserializeObjectToKeyword<string>( result, "error_message" );
			this.main_revision = HttpConnect.DeserializeObjectToKeyword<int>( result, "main_revision" );
			this.assetbundle_revision = HttpConnect.DeserializeObjectToKeyword<int>( result, "assetbundle_revision" );
		}
		
		/// <summary>
		/// Refills an existing instance in place with the same reads as the dictionary constructor;
		/// fields it does not read keep their current values.
		/// </summary>
		public void BaseInitialize(object _value)
		{
			var result = _value as Dictionary<string, object>;
			this.date = HttpConnect.DeserializeObjectToKeyword<DateTime>( result, "date" );
			this.status_code = HttpConnect.DeserializeObjectToKeyword<int>( result, "status_code" );
			this.reason_phrase = HttpConnect.DeserializeObjectToKeyword<string>( result, "reason_phrase" );
			this.dialog_message = HttpConnect.DeserializeObjectToSingle<DialogData>( result, "dialog_message" );
			this.error_message = HttpConnect.DeserializeObjectToKeyword<string>( result, "error_message" );
			this.main_revision = HttpConnect.DeserializeObjectToKeyword<int>( result, "main_revision" );
			this.assetbundle_revision = HttpConnect.DeserializeObjectToKeyword<int>( result, "assetbundle_revision" );
		}
		
		/// <summary>
		/// メンバ変数の初期化.
		/// </summary>
		public void Initialize()
		{
			date						= default(DateTime);
			status_code 				= 0;
			reason_phrase 				= string.Empty;
			// dialog_message gets a fresh empty DialogData rather than null, while
			// achievement_id_list is not created here and stays null.
			dialog_message 				= new DialogData();
			error_message 				= string.Empty;
			main_revision 				= 0;
			assetbundle_revision 		= 0;
		}
	};
}
