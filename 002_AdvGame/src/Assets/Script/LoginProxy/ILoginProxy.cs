/*
 * Contract that a per-platform login adapter implements. Login returns nothing, so its outcome
 * arrives through the LoginResult event. Alongside it sit session, balance and payment calls, and
 * payment completion is likewise reported through PaySuccess.
 */
using System;
using Adventure.Client.Entity.Template;
using Adventure.Client.Entity.Common;

namespace Assets.Script.LoginProxy
{
    interface ILoginProxy
    {
        PlatformTypes PlatformType { get; }

        bool AutoLogin(string account);

        void Login(string account);

        event EventHandler<LoginSuccessEventArgs> LoginResult;

        // 功能：登出平台
        void Logoff();

        // 功能：退出游戏
        void Exit();

        // 功能：查询平台钻石余额
        int QueryBalance();

        // 功能：平台充值
        // 参数：price 充值金额，单位为毛
        void Recharge(float price);

        // 功能：平台消费
        // 参数：info 订单信息
        // 参数：rechargeTemplate 充值商品信息
        void Pay(string info, RechargeTemplate rechargeTemplate, int price);

        event EventHandler<PaySuccessEventArgs> PaySuccess;

        void SuccessLogin();


        // 功能：获取该平台SDK的回调类型
        Type GetSDKCallBackType();
    }
}
