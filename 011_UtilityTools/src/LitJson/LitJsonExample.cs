/*
 * Parses a fixed JSON sample and logs the "sku" of each entry in its "in_app" array.
 */
namespace LitJson
{
    public static class LitJsonExample
    {
        public static void Test()
        {
            JsonData jsonData = JsonMapper.ToObject(
                "{'in_app': [{'osku':'0','sku':'9004'}]}");
            if (jsonData.ContainsKey("in_app"))
            {
                JsonData arr = jsonData["in_app"];
                // The sample array holds one object, so the loop logs the single "9004" value
                // once.
                for (var i = 0; i < arr.Count; i++)
                {
                    if (arr[i].ContainsKey("sku"))
                    {
                        DebugBuild.LogError(arr[i]["sku"]);
                    }
                }
            }
        }
    }
}
