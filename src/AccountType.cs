/*
 * Lists the account services a player can be signed in through.
 */
using UnityEngine;


public enum AccountType
{
	AccountType_None            = 0,	// 로그인 안됨
	AccountType_AppleGameCenter = 1,
	AccountType_GooglePlay      = 2,
	AccountType_Local           = 3,
}
