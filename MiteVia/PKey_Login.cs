/*
 * Serializable packet shapes for account registration and login, each as a SYN and ACK class pair.
 * The ACK classes create their PlayerData at declaration, so the field is never null on a new
 * packet.
 */
using Common;
using System;

namespace MiteVia
{
    #region QQ_村长注册
    [Serializable]
    public class PK_Reg_MiteVia_SYN : IUserPacket
    {
        public string PlayerName = "";                                 //角色名
        public int UseMachineDefID = 0;                                  //选择角色编号
        public int Sex = 0;
    }

    [Serializable]
    public class PK_Reg_MiteVia_ACK : IUserPacket
    {
        public string message = "";
        public PlayerData playerData = new PlayerData();          //角色数据
    }
    #endregion

    #region QQ_登陆
    [Serializable]
    public class PK_Login_MiteVia_SYN : IUserPacket
    {
        public string username = "";                              //用户名 OpenID
        /// <summary>
        /// Filled from GlobalFunc.LoginCode by GlobalFunc.SetCode.
        /// </summary>
        public string code = "";                                     //是否通过自己的登陆器登陆
    }
    [Serializable]
    public class PK_Login_MiteVia_ACK : IUserPacket
    {
        public string message = "";
        public PlayerData playerData = new PlayerData();
    }
    #endregion
}
