public delegate void EventResultForLogin(bool result);

public delegate void EventResultWithPayItem(BuyData payItem);

public delegate void EventResultWithPayItemResult(BuyData payItem, bool success, string failCode);

/// <summary>
/// UNKNOW is 0, the default value.
/// </summary>
public enum Gender {
		UNKNOW,
		MALE,
		FEMALE
	}

public enum AccountType {
		/// <summary>
		/// Values 6 to 10 are unused; custom account types run from 11 to 20.
		/// </summary>
		ANONYMOUS = 0,		//匿名
		REGISTERED = 1,		//注册用户
		SINA_WEIBO = 2,		//新浪微博
		QQ = 3,				//QQ
		QQ_WEIBO = 4,		//腾讯微博
		ND91 = 5,			//91 ND91平台
		TYPE1 = 11,			//自定义账号类型1
		TYPE2 = 12,			//自定义账号类型2
		TYPE3 = 13,			//自定义账号类型3
		TYPE4 = 14,			//自定义账号类型4
		TYPE5 = 15,			//自定义账号类型5
		TYPE6 = 16,			//自定义账号类型6
		TYPE7 = 17,			//自定义账号类型7
		TYPE8 = 18,			//自定义账号类型8
		TYPE9 = 19,			//自定义账号类型9
		TYPE10 = 20			//自定义账号类型10
	}
