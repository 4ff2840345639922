/*
 * Parses the domain configuration, keeps the endpoint URLs and the persisted standby domain, and
 * builds signed requests that resolve a resource path into a real URL. Encrypt joins a fixed
 * prefix, an expiry timestamp, the escaped path and the base64-encoded secret key. It then
 * shuffles the characters with a Random seeded from the expiry and appends the swap indices, which
 * Decrypt replays in reverse. GetTrueUrl posts the fields synchronously with HttpWebRequest, while
 * CreateWWW, GetDomainUrl and GetStandbyDomainUrl return WWW requests for coroutines to yield on.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using UnityEngine;

namespace Talmenix.Uno.AssetBundleManager
{
    public class DomainJsonData
    {
        public DomainItemData datas;
        public DomainJsonData()
        {
            
        }

        /// <summary>
        /// Only the first element of the data array is kept.
        /// </summary>
        public DomainJsonData(string wwwText)
        {
            var jsonData = JSONNode.Parse(wwwText);
            JSONArray jsonArray = jsonData["data"].AsArray;
            datas = new DomainItemData(jsonArray[0]);
        }
    }

    public class DomainItemData
    {
        public List<string> domains = new List<string>();
        public DomainItemData(JSONNode node)
        {
            // Domains stay in server order; DomainManager treats index 0 as the primary domain.
            JSONArray t = node["domian"].AsArray;
            for (int i = 0; i < t.Count; i++)
            {
                domains.Add(t[i].Value);
            }
        }
    }

    public static class TalmenixSigner
    {
        /// <summary>
        /// Filled by DomainManager from domain.json or a download; null until one of those runs.
        /// </summary>
        public static DomainJsonData jsonData;//域名信息
        private static string getDomainUrl { get { return "https://api.example/api.php/v3/rs"; } }
        private static string getResRealUrl {get { return "https://api.example/api.php/v3/get_file_url"; }}
        private static string getStandbyDomainUrl { get { return "https://backup.example/api.php/UserNet/bakDomain/flag/1"; } }
        public static string getDomainJsonUrl { get { return "https://cache.example/apijson/3d/resourse_2_0.json"; } }
        /// <summary>
        /// Persisted through AppSettings so the chosen domain survives restarts, with a built-in
        /// default URL passed to the getter.
        /// </summary>
        public static string NowStandbyDomainUrl
        {
            get { return AppSettings.Current.GetString("h03本地存储的域名", "https://cdn.example/"); }
            set { AppSettings.Current.SetValue<string>("h03本地存储的域名", value); }
        }


        public static string CommonMidUrl = "Public/U3Dfile/%25E6%25B1%25BD%25E8%25BD%25A6%25E5%259F%258E%25E5%25B8%2582/AssetBundle/Android/";
        public static int DownLoadFaileTestValue = 0;

        static string Encrypt(string resourcePath, out string accessKey, out ulong expires, out string signature, int seconds = 60 * 30)
        {
            //AK/SK鉴权
            accessKey = KeyValueList.GetValue("accessKey", "");
            String secretKey = KeyValueList.GetValue("secretKey", "");
            // The expiry is now plus seconds, 1800 by default, which is thirty minutes.
            expires = TimeUtil.ToTimeStamp(DateTime.Now.AddSeconds(seconds));
            resourcePath = Uri.EscapeUriString(resourcePath);
            signature = "19700101" + "|" + expires + "|" + resourcePath;
            byte[] keybytes = Encoding.UTF8.GetBytes(secretKey);
            signature += "|" + Convert.ToBase64String(keybytes);

            // Seeding from the expiry makes the swap sequence repeatable for the same timestamp.
            System.Random random = new System.Random((int)expires);
            // Next's upper bound is exclusive, so 20 to 49 swaps are made.
            int randomCount = random.Next(20, 50);
            int[] ints = new int[randomCount * 2];
            StringBuilder buffer = new StringBuilder(signature);
            int length = signature.Length;
            // Each step swaps two characters at random positions and records both indices.
            for (int i = 0; i < randomCount; i++)
            {
                int index = random.Next(0, length);
                int index2 = random.Next(0, length);
                ints[2 * i] = index;
                ints[2 * i + 1] = index2;
                char s = buffer[index];
                buffer[index] = buffer[index2];
                buffer[index2] = s;
            }

            foreach (int item in ints)
            {
                // Each index is written as three digits, so 7 becomes 007, and the count follows
                // at the end. Twenty swaps add 40×3 + 3 = 123 characters, which Decrypt reads back
                // as fixed-width groups.
                buffer.Append(item.ToString("000"));
            }
            buffer.Append(randomCount.ToString("000"));

            signature = buffer.ToString();

            // The callers shown send the out values as form fields rather than this URL.
            return getResRealUrl + "?AccessKey=" + accessKey + "&Expires=" + expires + "&Signature=" + signature;
        }

        /// <summary>
        /// Reads the swap count from the last three characters and the index pairs from the 6×count
        /// characters before them, then replays the swaps in reverse order. Any parse or index
        /// failure is logged and returns false.
        /// </summary>
        static bool Decrypt(string message)
        {
            try
            {
                message = message.Substring(message.IndexOf("Signature=") + "Signature=".Length);
                int length = message.Length;
                int randomCount = int.Parse(message.Substring(length - 3));
                string keys = message.Substring(length - randomCount * 6 - 3, randomCount * 6);
                message = message.Substring(0, length - randomCount * 6 - 3);
                StringBuilder strBuilder = new StringBuilder(message);
                for (int i = randomCount - 1; i >= 0; i--)
                {
                    int start = int.Parse(keys.Substring(6 * i, 3));
                    int end = int.Parse(keys.Substring(6 * i + 3, 3));
                    char s = strBuilder[start];
                    strBuilder[start] = strBuilder[end];
                    strBuilder[end] = s;
                }

                message = strBuilder.ToString();
                string[] splittedMessages = message.Split('-');
                if (splittedMessages[0] != "19700101") return false;
                Convert.FromBase64String(splittedMessages[3]);
            }
            catch (Exception e)
            {
                Debug.LogException(e);
                return false;
            }
            return true;
        }

        public static string GetTrueUrl(string resourcePath, int seconds = 60 * 30)
        {
            string accessKey, signature;
            ulong expires;
            Encrypt(resourcePath, out accessKey, out expires, out signature, seconds);
            // The shuffled signature holds base64 and separator characters, so it is escaped
            // before going into the form body.
            signature = WWW.EscapeURL(signature);
            ASCIIEncoding encoding = new ASCIIEncoding();

            string postData = "AccessKey=" + accessKey;
            postData += "&Expires=" + expires;
            postData += "&Signature=" + signature;
            byte[] data = encoding.GetBytes(postData);
            string result = string.Empty;
            try
            {
                // Prepare web request...
                HttpWebRequest myRequest = WebRequest.Create(getResRealUrl) as HttpWebRequest;
                myRequest.Method = "POST";
                myRequest.ContentType = "application/x-www-form-urlencoded";
                myRequest.ContentLength = data.Length;
                // Writing the body and calling GetResponse block the calling thread until the
                // server answers.
                Stream newStream = myRequest.GetRequestStream();
                newStream.Write(data, 0, data.Length);
                newStream.Close();
                HttpWebResponse response = myRequest.GetResponse() as HttpWebResponse;
                StreamReader reader = new StreamReader(response.GetResponseStream(), Encoding.Default);
                if (response.StatusCode == HttpStatusCode.OK)
                {
                    var jsonData = JSONNode.Parse(reader.ReadToEnd());
                    // The resolved address is expected at data[0].url.
                    JSONNode jsonarray = jsonData["data"].AsArray[0];
                    jsonarray = jsonarray["url"];
                    if (jsonData == null || data == null || string.IsNullOrEmpty(jsonarray.Value))
                    {
                        Debug.LogError("资源地址解析出错：JSONNode解析出错");
                    }
                    result = jsonarray.Value;
                }
                else
                {
                    // A status other than OK leaves the result empty.
                    response.Close();
                }
            }
            catch (Exception e)
            {
                Debug.LogError("资源地址解析出错 " + e.Message);
                // Errors are logged and rethrown, so callers receive the exception.
                throw;
            }

            return result;
        }

        /// <summary>
        /// Sends the same signed fields through WWW; the returned object carries the response.
        /// </summary>
        public static WWW CreateWWW(string resourcePath, int seconds = 60 * 30)
        {
            string accessKey, signature;
            ulong expires;
            string result = Encrypt(resourcePath, out accessKey, out expires, out signature, seconds);
            Debug.Log("TalmenixSigner.Encrypt " + accessKey + "-------" + expires);
            WWWForm form = new WWWForm();
            form.AddField("AccessKey", accessKey);
            form.AddField("Expires", expires.ToString());
            form.AddField("Signature", signature);
            WWW www = new WWW(getResRealUrl, form);
            return www;
        }

        /// <summary>
        /// Posts only the platform field to the main domain endpoint.
        /// </summary>
        public static WWW GetDomainUrl()
        {
            int platForm = 2;
            WWWForm form = new WWWForm();
            form.AddField("platform", platForm);
            WWW www = new WWW(getDomainUrl, form);
            return www;
        }

        public static WWW GetStandbyDomainUrl()
        {
            int platForm = 2;
            WWWForm form = new WWWForm();
            form.AddField("platform", platForm);
            WWW www = new WWW(getStandbyDomainUrl, form);
            return www;
        }
    }
}
