/// <summary>
/// Two enums classify remote call outcomes: ResponseType is a broad category list with implicit
/// values from Success at 0 to IsNotEnough at 8, and StatusCode carries explicit numeric codes.
/// StatusCode keeps HTTP meanings for OK 200, BadRequest 400, Forbidden 403, Conflict 409 and
/// InternalServerError 500. The rest are grouped by number range, such as 460 to 469 for
/// not-yet-open content, 470 to 479 for closed content and 540 to 552 for unavailable services.
/// Nothing here maps one enum to the other. Casting an unlisted integer to StatusCode gives an
/// unnamed value, not an error.
/// </summary>
public enum ResponseType
{
	Success,
	Auth,
	Judge,
	GameDataUpdate,
	ResourceError,
	NetworkError,
	Maintenance,
	VersionUp,
	IsNotEnough
}

public enum StatusCode
{
	OK = 200,
	BadRequest = 400,
	Forbidden = 403,
	Conflict = 409,
	ChangeAppleJudgeEnv = 430,
	SuspendedAccount = 431,
	RequiredNewestVersion = 432,
	RequiredPlayerInfo = 433,
	ContainedNgwordPlayerName = 434,
	Unauthorized = 435,
	NoDataTransferCode = 436,
	DeniedSelfTransferCode = 437,
	InvalidReceipt = 438,
	InvalidSignature = 439,
	TransferLimited = 440,
	TransferDenyInTutorial = 441,
	ContainedNgword = 442,
	FullStamina = 450,
	FullPvpEnergy = 451,
	NotOpenMission = 460,
	NotOpenGasha = 461,
	NotOpenJewelShopItem = 462,
	NotOpenPvp = 463,
	NotOpenRtpvp = 464,
	NotOpenCampaign = 469,
	ClosedMission = 470,
	ClosedGasha = 471,
	ClosedJewelShopItem = 472,
	ClosedPvp = 473,
	ClosedRtpvp = 474,
	ClosedCampaign = 479,
	NoDataPlayerId = 480,
	AlreadyFriendRequest = 481,
	FullMyFriendList = 482,
	FullMyFriendRequestList = 483,
	FullPartnerFriendAcceptList = 484,
	FullPartnerFriendList = 485,
	AlreadyFriend = 486,
	ContainedNgwordMail = 487,
	ExceedPurchaseLimit = 488,
	ExceedStoneLimit = 489,
	ExceedCharaTeamMissionCostLimit = 490,
	ExceedLimitedTimesMission = 491,
	InternalServerError = 500,
	AppleServerError = 511,
	ServiceUnavailable = 530,
	ServiceUnavailablePlayerRegist = 540,
	ServiceUnavailableTransfer = 541,
	ServiceUnavailableGashaRare = 542,
	ServiceUnavailableGashaEvent = 543,
	ServiceUnavailableGashaFriend = 544,
	ServiceUnavailableMissionMulti = 545,
	ServiceUnavailablePvp = 546,
	ServiceUnavailableShopPurchase = 547,
	ServiceUnavailableShopJewel = 548,
	ServiceUnavailableGashaTutorial = 549,
	ServiceUnavailableGashaTicket = 550,
	ServiceUnavailableGashaStepup = 551,
	ServiceUnavailableRtpvp = 552,
	MasterSettingIsNotEnough = 570,
}
