using System.Collections.Generic;
using System.IO;
using Talmenix.Uno;
using UnityEngine;

namespace UtilityTools.Project.Base
{
    /// <summary>
    /// Keeps the save in the named file: a bare name lives in persistentDataPath, a full path as given.
    /// </summary>
    public class AssignAppSettingsPersistantProvider : AppSettingsPersistantProvider
    {
        private readonly string _path;

        public AssignAppSettingsPersistantProvider(string fileName)
        {
            _path = Path.IsPathRooted(fileName) ? fileName : Path.Combine(Application.persistentDataPath, fileName);
        }

        public override IEnumerable<string> FilePaths => new[] { _path };
    }
}
