/*
 * Holds a name and password pair and turns it into JSON text or bytes through the framework's Json
 * utility. It can also fill itself from a JSON string with LitJson and copy or clone its values.
 * LoginServer posts the bytes from ToJsonData.
 */
using GameFramework;
using LitJson;
using System;

namespace MyGame
{
    public class LoginData : IDictable, ICloneable
    {
        public LoginData()
        {
        }

        public string name
        {
            get;
            set;
        }

        public string password
        {
            get;
            set;
        }

        public void SetValue(string _name, string _password)
        {
            name = _name;
            password = _password;
        }

        /// <summary>
        /// 对象转Json
        /// </summary>
        /// <returns></returns>
        public string ToJson()
        {
            return Utility.Json.ToJson(this);
        }

        /// <summary>
        /// 对象转JsonData
        /// </summary>
        /// <returns></returns>
        public byte[] ToJsonData()
        {
            return Utility.Json.ToJsonData(this);
        }

        /// <summary>
        /// 字符转对象
        /// </summary>
        /// <param name="responseJson"></param>
        public void fromDict(string responseJson)
        {
            // Reads the "name" and "password" keys from the parsed object and stores their text.
            JsonData dict = JsonMapper.ToObject(responseJson);
            name = dict["name"].ToString();
            password = dict["password"].ToString();
        }

        public object Clone()
        {
            // The clone is a new LoginData that receives both strings through CopyFrom.
            LoginData loginData = new LoginData();
            loginData.CopyFrom(this);
            return loginData;
        }

        public void CopyFrom(LoginData obj)
        {
            // A null source leaves both fields unchanged.
            if (obj == null) {
                return;
            }
            name = obj.name;
            password = obj.password;
        }
    }
}
