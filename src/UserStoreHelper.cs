using UnityEngine;
using Newtonsoft.Json;

/// <summary>
/// These numeric values are explicit, so changing them alters what existing integer values mean.
/// </summary>
public enum AccountType
{
	ANONYMOUS	= 0, 	// 匿名用户
	REGISTERED	= 1,	// 遊戲帳號
	SINA_WEIBO	= 2,	// 新浪微博登入
	QQ			= 3,	// QQ登入
	QQ_WEIBO	= 4,	// 腾讯微博登录
	ND91		= 5,	// 91 账号登陆
	TYPE1		= 11,	// 第三方用户1
	TYPE2		= 12,	// 第三方用户2
	TYPE3		= 13,	// 第三方用户3
	TYPE4		= 14,	// 第三方用户4
	TYPE5		= 15,	// 第三方用户5
	TYPE6		= 16,	// 第三方用户6
	TYPE7		= 17,	// 第三方用户7
	TYPE8		= 18,	// 第三方用户8
	TYPE9		= 19,	// 第三方用户9
	TYPE10		= 20,	// 第三方用户10
}

public enum Gender
{
	UNKNOW	= 0,
	MALE	= 1,
	FEMALE	= 2,
}
