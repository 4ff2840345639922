/*
 * Keeps the saved poetry list and builds asset-bundle paths for poem covers and audio. The static
 * constructor loads UserRestData from player prefs under "CinemaData", or creates a new one if
 * nothing comes back. Setting PoetryDataList replaces the list and saves it under the same key.
 * Each path helper puts a fixed folder in front of a poem or picture name and hands the result to
 * GlobalModel to get a save path, a local-resource check or an existence check.
 */
using System;
using System.Collections.Generic;
using Talmenix.Uno;
using UnityEngine;

namespace UtilityTools.Project.Base
{
    [Serializable]
    public class UserRestData
    {
        /// <summary>
        /// A new instance, which is what you get when nothing is saved, starts with one default
        /// title instead of an empty list.
        /// </summary>
        public List<string> PoetryDataList = new List<string> { "咏鹅" };
    }

    public static class CinemaModel
    {
        public static bool IsDirectEnterAncientPoetry;
        public static UserRestData UserRestData;

        public static List<string> PoetryDataList
        {
            // Reads return the loaded list itself and only the setter saves. Changing the returned
            // list in place is therefore not saved until the property is assigned again.
            get => UserRestData.PoetryDataList;
            set
            {
                UserRestData.PoetryDataList = value;
                SaveData();
            }
        }

        static CinemaModel()
        {
            UpdateData();
        }

        private static void UpdateData()
        {
            UserRestData = DataSaveManager.PlayerPrefs.GetObject<UserRestData>("CinemaData") ?? new UserRestData();
        }

        private static void SaveData()
        {
            DataSaveManager.PlayerPrefs.SetValue("CinemaData", UserRestData);
        }

        public static string GetAncientPoetryPictureAssetBundlePath(string ancientPoetryPictureName)
        {
            return "古诗/封面/" + ancientPoetryPictureName;
        }

        public static string GetAncientPoetryAudioAssetBundlePath(string ancientPoetryName)
        {
            return "古诗/音频/" + ancientPoetryName;
        }

        public static string GetAncientPoetryPictureSavePath(string ancientPoetryPictureName)
        {
            return GlobalModel.GetAssetBunldeSavePath(GetAncientPoetryPictureAssetBundlePath(ancientPoetryPictureName));
        }

        public static string GetAncientPoetryAudioSavePath(string ancientPoetryName)
        {
            return GlobalModel.GetAssetBunldeSavePath(GetAncientPoetryAudioAssetBundlePath(ancientPoetryName));
        }

        public static bool AncientPoetryPictureIsLocalResource(string ancientPoetryPictureName)
        {
            return GlobalModel.IsLocalResources(GetAncientPoetryPictureAssetBundlePath(ancientPoetryPictureName));
        }

        public static bool AncientPoetryAudioIsLocalResource(string ancientPoetryName)
        {
            return GlobalModel.IsLocalResources(GetAncientPoetryAudioAssetBundlePath(ancientPoetryName));
        }

        /// <summary>
        /// Looks the poem up by name. Its audio bundle, keyed by Title, and its cover bundle, keyed
        /// by Picture, must both exist for this to return true.
        /// </summary>
        public static bool IsExistAncientPoetryResources(string ancientPoetryName)
        {
            AncientPoetryData ancientPoetryData = ConfigManager.GetAncientPoetryData(ancientPoetryName);
            return GlobalModel
                       .isExistAssetBundle(GetAncientPoetryAudioAssetBundlePath(ancientPoetryData.Title)) &&
                   GlobalModel
                       .isExistAssetBundle(GetAncientPoetryPictureAssetBundlePath(ancientPoetryData.Picture));
        }
    }
}
