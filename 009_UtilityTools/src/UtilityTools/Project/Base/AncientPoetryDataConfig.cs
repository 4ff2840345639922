/*
 * ScriptableObject asset whose only data is a serialized list of ancient poetry entries, empty by
 * default.
 */
using System.Collections.Generic;
using UnityEngine;

namespace UtilityTools.Project.Base
{
    public class AncientPoetryDataConfig:ScriptableObject
    {
        public List<AncientPoetryData> AncientPoetryDatas = new List<AncientPoetryData>();
    }
}
