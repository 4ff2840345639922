using System.Collections.Generic;
using Talmenix.Uno;

namespace UtilityTools.Project.Base
{
    /// <summary>
    /// The game's save: a BinaryDataStorage whose dictionary and bytes can be read and replaced whole.
    /// </summary>
    public class MyBinaryDataStorage : BinaryDataStorage
    {
        public byte[] GetBytes() => Serialize();

        public void Clear() => _dataDict.Clear();

        public Dictionary<string, object> GetDict() => _dataDict;

        public void SetDict(Dictionary<string, object> dict) => _dataDict = new Dictionary<string, object>(dict);
    }
}
