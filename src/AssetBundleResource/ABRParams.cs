/*
 * Holds shared static tables of resource path fragments, one table per kind of resource, for other
 * code to read; the class defines no methods, so there is no call order or state beyond these
 * values. Each table is a list of strings. Most tables hold one fragment: either a folder prefix
 * ending in a slash or a name with no slash at all. A few hold two fragments, a leading part and a
 * trailing part that begins with a slash. Every string is lower case.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

/**
 * リソースパス用クラス
 */
namespace AssetBundleResource
{
	public class ABRParams
	{
		/// <summary>
		/// Has twenty-one entries of one or two fragments each. The language entries pair
		/// "language/" with a trailing piece such as "/font/". The story entry pairs "story/" with
		/// "/mission_story_", the only trailing piece that ends in an underscore rather than a
		/// slash. The closing slashes keep "/font/" apart from "/fontsub/" and "/fontmain/", since
		/// none of the three is a substring of another. Readonly fixes only the reference, so
		/// callers can still change the outer and inner lists, and every reader sees the same
		/// instance.
		/// </summary>
		public static readonly List<List<String>> cacheParams = new List<List<String>>()
		{
			new List<String>{"language/","/fontsub/"},
			new List<String>{"missiondatabin/"},
			new List<String>{"storytexturelist/"},
			new List<String>{"language/","/font/"},
			new List<String>{"language/","/fontmain/"},
			new List<String>{"language/","/string/"},
			new List<String>{"homebanners/"},
			new List<String>{"helptextures/"},
			new List<String>{"card/"},
			new List<String>{"story/","/mission_story_"},
			new List<String>{"storybg/"},
			new List<String>{"storychara/"},
			new List<String>{"storypicture/"},
			new List<String>{"crimovie/"},
			new List<String>{"cutin/"},
			new List<String>{"mapobj/"},
			new List<String>{"sprite/bg/sprite/"},
			new List<String>{"sprite/effect/"},
			new List<String>{"sprite/unit/mockanimations/"},
			new List<String>{"sprite/unit/sprite/"},
			new List<String>{"sprite/unit/textures/"}
		};
		/// <summary>
		/// Holds the same eight entries, in the same order, as the first eight of cacheParams, but
		/// as separate list objects. Changing one table leaves the other as it was, so a kind that
		/// belongs in both has to be added to both.
		/// </summary>
		public static readonly List<List<String>> onDemandParams = new List<List<String>>()
		{
			new List<String>{"language/","/fontsub/"},
			new List<String>{"missiondatabin/"},
			new List<String>{"storytexturelist/"},
			new List<String>{"language/","/font/"},
			new List<String>{"language/","/fontmain/"},
			new List<String>{"language/","/string/"},
			new List<String>{"homebanners/"},
			new List<String>{"helptextures/"}
		};
		/// <summary>
		/// From here each table is a single list. The unitdata/ entries name lists directly under
		/// that folder, and their Bin counterparts further down point elsewhere.
		/// </summary>
		public static readonly List<String> unitListParams = new List<String>{"unitdata/unitlist"};
		public static readonly List<String> enemyUnitListParams = new List<String>{"unitdata/enemyunitlist"};
		public static readonly List<String> skillListParams = new List<String>{"unitdata/skilllist"};
		public static readonly List<String> passiveSkillListParams = new List<String>{"unitdata/passiveskilllist"};
		public static readonly List<String> buddySkillListParams = new List<String>{"unitdata/buddyskilllist"};
		public static readonly List<String> fieldSkillListParams = new List<String>{"unitdata/fieldskilllist"};
		public static readonly List<String> abilitySkillListParams = new List<String>{"unitdata/abilityskilllist"};
		public static readonly List<String> unitLeagueListParams = new List<String>{"unitdata/unitleaguedatalist"};
		/// <summary>
		/// Among the unit tables, only this one and the Bin variants further down use the
		/// unitdatabin/ folder.
		/// </summary>
		public static readonly List<String> evolutionAbilityTableParams = new List<String>{"unitdatabin/evolutionabilitytable"};
		public static readonly List<String> bossListParams = new List<String>{"bossbattlebin/bosslist"};
		/// <summary>
		/// A value that ends in a slash, such as "stagebannerstory/", is a folder prefix. A value
		/// without one, such as "storybglist" just below, is a single name.
		/// </summary>
		public static readonly List<String> stageBannerStoryParams = new List<String>{"stagebannerstory/"};
		public static readonly List<String> stageBannerEventParams = new List<String>{"stagebannerevent/"};
		public static readonly List<String> multiStampParams = new List<String>{"multistamp/"};
		public static readonly List<String> gimmickSymbolParams = new List<String>{"gimmicksymbol/"};
		/// <summary>
		/// This run of entries, through aiDataBinParams, carries no folder part at all, unlike the
		/// unitdata/ group above.
		/// </summary>
		public static readonly List<String> storyBgListParams = new List<String>{"storybglist"};
		public static readonly List<String> storyCharaListParams = new List<String>{"storycharalist"};
		public static readonly List<String> storyPictureListParams = new List<String>{"storypicturelist"};
		public static readonly List<String> cardImageListParams = new List<String>{"cardimagelist"};
		public static readonly List<String> trimmingCardListParams = new List<String>{"trimmingcarddata"};
		public static readonly List<String> gashaTicketListParams = new List<String>{"gashaticketlist"};
		public static readonly List<String> gashaCharaBgImageListParams = new List<String>{"gashacharabgimagelist"};
		public static readonly List<String> achievementTextureListParams = new List<String>{"achievementstexturelist"};
		public static readonly List<String> iconImageListParams = new List<String>{"iconimagelist"};
		public static readonly List<String> thumbnailImageListParams = new List<String>{"thumbnailimagelist"};
		public static readonly List<String> gimmickSymbolImageListParams = new List<String>{"gimmicksymbolimagelist"};
		public static readonly List<String> mapObjListParams = new List<String>{"mapobjlist"};
		public static readonly List<String> stageBannerStoryListParams = new List<String>{"stagebannerstorylist"};
		public static readonly List<String> stageBannerEventListParams = new List<String>{"stagebannereventlist"};
		public static readonly List<String> homeHelpData2Params = new List<String>{"homehelpdata2"};
		public static readonly List<String> homeHelpTextureDataListParams = new List<String>{"homehelptexturedatalist"};
		public static readonly List<String> circleDataBinParams = new List<String>{"circledatabin"};
		public static readonly List<String> aiDataBinParams = new List<String>{"aidatabin"};
		/// <summary>
		/// Like the league and unit groups, these are folder-plus-name paths with no trailing
		/// slash, so each names one item and not a folder.
		/// </summary>
		public static readonly List<String> arenaListParams = new List<String>{"arenadatabin/arenalist"};
		public static readonly List<String> arenaParamDataParams = new List<String>{"arenadatabin/arenaparamdata"};
		public static readonly List<String> ngWordParams = new List<String>{"ngworddatabin/ngword"};
		public static readonly List<String> matchBonusParams = new List<String>{"matchbonusbin/matchbonus"};
		public static readonly List<String> storyTextureDataListBinParams = new List<String>{"storytexturedatalistbin/"};
		public static readonly List<String> rankTableBinParams = new List<String>{"ranktablebin"};
		/// <summary>
		/// These seven file-list names all begin with "sprite" but contain no slash. They are
		/// therefore distinct strings from the sprite/ folder prefixes in cacheParams.
		/// </summary>
		public static readonly List<String> fileListUnitSpriteParams = new List<String>{"spritelist"};
		public static readonly List<String> fileListUnitAnimationParams = new List<String>{"spriteanimationlist"};
		public static readonly List<String> fileListUnitTexturesParams = new List<String>{"spritetexturelist"};
		public static readonly List<String> fileListEffectParams = new List<String>{"spriteeffectlist"};
		public static readonly List<String> fileListCutinParams = new List<String>{"spritecutinlist"};
		public static readonly List<String> fileListBgParams = new List<String>{"spritebglist"};
		public static readonly List<String> fileListGimmickParams = new List<String>{"spritegimmicklist"};
		/// <summary>
		/// Stage, stamp, gimmick and description data are given as folder prefixes ending in a
		/// slash, unlike missionDataListBinParams, which names one item inside its folder.
		/// </summary>
		public static readonly List<String> stageDataBinParams = new List<String>{"stagedatabin/"};
		public static readonly List<String> missionDataListBinParams = new List<String>{"missiondatalistbin/missiondatalist"};
		public static readonly List<String> multiStampDataBinParams = new List<String>{"multistampbin/"};
		public static readonly List<String> gimmickDataBinParams = new List<String>{"gimmickdatabin/"};
		public static readonly List<String> descriptionDisplayBinParams = new List<String>{"descriptiondatabin/"};
		public static readonly List<String> descriptionTextureListParams = new List<String>{"descriptiontexturelist"};
		public static readonly List<String> unitDropMissionListBinParams = new List<String>{"unitdropmissionlist"};
		public static readonly List<String> mapGimmickListBinParams = new List<String>{"mapgimmicklistbin/"};
		public static readonly List<String> missionRewardDataParams = new List<String>{"missionrewarddatabin/"};
		public static readonly List<String> transitModeDataParams = new List<String>{"transitdatabin/"};
		public static readonly List<String> achievementsDataParams = new List<String>{"achievementsbin/"};
		public static readonly List<String> achievementsCategoryRankParams = new List<String>{"achievementscategoryrankbin/"};
		public static readonly List<String> sroadMapClearRewardDataParams = new List<String>{"sroadmapclearrewardbin/"};
		public static readonly List<String> achievementsCharaIconsParams = new List<String>{"achievementscharaicons"};
		public static readonly List<String> achievementsCharaIconListParams = new List<String>{"achievementscharaiconlist"};
		public static readonly List<String> gemLimitedListParams = new List<String>{"gemlimitedlist"};
		public static readonly List<String> unitTypeListParams = new List<String>{"unitdata/unittypelist"};
		public static readonly List<String> connectSkillParams = new List<String>{"unitdata/connectskill"};
		/// <summary>
		/// The league tables all sit under leaguedatabin/ and are each given as a single item name.
		/// </summary>
		public static readonly List<String> leagueLeagueDataParams = new List<String>{"leaguedatabin/leagueleague"};
		public static readonly List<String> leagueParamDataParams = new List<String>{"leaguedatabin/leagueparamdata"};
		public static readonly List<String> leagueRankingDataListParams = new List<String>{"leaguedatabin/leagueranking"};
		public static readonly List<String> leagueResultBonusParams = new List<String>{"leaguedatabin/leagueresultbonus"};
		public static readonly List<String> leagueSeasonDataParams = new List<String>{"leaguedatabin/leagueseasondata"};
		/// <summary>
		/// This is the only value in the class that includes a file extension, .bytes. Its
		/// neighbours give bare names.
		/// </summary>
		public static readonly List<String> leagueTitleParams = new List<String>{"leaguedatabin/leaguetitle.bytes"};
		public static readonly List<String> leagueCPUBinParams = new List<String>{"leaguedatabin/leaguecpu"};
		/// <summary>
		/// Unlike the plain unitListParams and enemyUnitListParams, these two Bin variants are
		/// split into a "language/" fragment and a "/unitdata/…" fragment. The other Bin variants
		/// below are single unitdatabin/ paths.
		/// </summary>
		public static readonly List<String> unitListBinParams = new List<String>{"language/","/unitdata/unitlist"};
		public static readonly List<String> enemyUnitListBinParams = new List<String>{"language/","/unitdata/enemyunitlist"};
		public static readonly List<String> skillListBinParams = new List<String>{"unitdatabin/skilllist"};
		public static readonly List<String> passiveSkillListBinParams = new List<String>{"unitdatabin/passiveskilllist"};
		public static readonly List<String> buddySkillListBinParams = new List<String>{"unitdatabin/buddyskilllist"};
		public static readonly List<String> fieldSkillListBinParams = new List<String>{"unitdatabin/fieldskilllist"};
		public static readonly List<String> abilitySkillListBinParams = new List<String>{"unitdatabin/abilityskilllist"};
		public static readonly List<String> unitLeagueListBinParams = new List<String>{"unitdatabin/unitleaguedatalist"};
		public static readonly List<String> unitTypeListBinParams = new List<String>{"unitdatabin/unittypelist"};
		public static readonly List<String> connectSkillBinParams = new List<String>{"unitdatabin/connectskill"};
		/// <summary>
		/// Repeats the "crimovie/" entry of cacheParams as a one-fragment table of its own.
		/// </summary>
		public static readonly List<String> criMovieParams = new List<String>{"crimovie/"};
		public static readonly List<String> tutorialDataParams = new List<String>{"tutorialdata/"};
		public static readonly List<String> pvpNaviCharaTexturesParams = new List<String>{"pvpnavichara/"};
		/// <summary>
		/// Uses a different folder from both missionDataListBinParams ("missiondatalistbin/") and
		/// the "missiondatabin/" entry in cacheParams.
		/// </summary>
		public static readonly List<String> onDemandMissionDataListBinParams = new List<String>{"ondemandmissiondatalistbin/"};
		public static readonly List<String> helperDataBinParams = new List<String>{"helperdatabin/"};
	}
}
