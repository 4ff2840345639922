using System.IO;
using System.Collections.Generic;
using UnityEngine;

#if UNITY_EDITOR
using UnityEditor;
#endif

namespace Talmenix.Uno.AssetBundleManager
{
	public class ResourcesPackages
	{
		public ResourcesPackagesData Data;
		public string Md5String;

		public ResourcesPackages()
		{
			Data = new ResourcesPackagesData();
			Md5String = "";
		}

		public bool Load(string fileFullPath)
		{
			Md5String = FileHelper.GetMd5(fileFullPath);
            return AssetBundleJsonReader.ReadFromFile<ResourcesPackagesData>(ref Data, fileFullPath);
		}

		public bool LoadFromBytes(byte[] bytes)
		{
            Md5String = FileHelper.ToMd5(bytes);
			return AssetBundleJsonReader.ReadFromBytes<ResourcesPackagesData>(ref Data, bytes);
		}

		public bool LoadFromScriptableObject(AssetPackagesScriptableObject so)
		{
			Data = new ResourcesPackagesData();
			if (so == null)
				return false;

			Md5String = so.MD5;
			Data.Packages = new Dictionary<string, ResourcesPackagesData.Package>();
			foreach (var pkg in so.Contents)
			{
				var tmp = new ResourcesPackagesData.Package();
				tmp.IsExternalPackage = pkg.IsExternalPackage;
				tmp.Name = pkg.PackageName;
				tmp.AssetsAndBundles = new Dictionary<string, ResourcesPackagesData.AssetData>();
				foreach (var assetData in pkg.AssetDataContents)
				{
					tmp.AssetsAndBundles[assetData.Name] = assetData;
				}
				Data.Packages[tmp.Name] = tmp;
			}
			return true;
		}


		public bool Save(string fileFullPath)
		{
            return AssetBundleJsonWriter.WriteToFile(Data, fileFullPath);
		}

		public ResourcesPackagesData.Package Find(string name)
		{
			if (Data == null)
				return null;

			ResourcesPackagesData.Package pkg;
			if (Data.Packages.TryGetValue(name, out pkg))
				return pkg;
			return null;
		}

		public List<string> FindAssetBundles(string packName, ResourcesManifest resourcesManifest)
		{
			ResourcesPackagesData.Package pkg = Find(packName);
			if (pkg == null)
				return null;

			List<string> assetBundleNames = new List<string>();

			foreach (var kvp in pkg.AssetsAndBundles)
			{
				if(kvp.Value.IsAssetBundle && !kvp.Value.IsScene)
				{
					if (!assetBundleNames.Contains(kvp.Key))
					{
						assetBundleNames.Add(kvp.Key);
					}
				}
				else if (kvp.Value.IsScene)
				{
					string bundlename = resourcesManifest.GetAssetBundleNameByScene(kvp.Key);
					if (!string.IsNullOrEmpty(bundlename) && !assetBundleNames.Contains(bundlename))
					{
						assetBundleNames.Add(bundlename);
					}
				}
				else
				{
					var assetBundlesName = resourcesManifest.GetAllAssetBundleName(kvp.Key);
					if (assetBundlesName != null)
					{
						for (int i = 0; i < assetBundlesName.Length; i++)
						{
							if (!assetBundleNames.Contains(assetBundlesName[i]))
							{
								assetBundleNames.Add(assetBundlesName[i]);
							}
						}
					}
				}
			}

			if (assetBundleNames.Count <= 0)
				return null;
			return assetBundleNames;
		}

		public List<AssetDownloadItem> FindDownloadFullNames(string packName, ResourcesManifest resourcesManifest)
		{
			List<AssetDownloadItem> list = new List<AssetDownloadItem>();
			var pkg = Find(packName);
			if (pkg == null || resourcesManifest == null)
			{
				return list;
			}

		    var assetBundles = FindAssetBundles(packName, resourcesManifest);

            if (assetBundles != null)
			{
				for (int i = 0; i < assetBundles.Count; i++)
				{
					if (!resourcesManifest.Data.AssetBundles.ContainsKey(assetBundles[i]))
                    {
						Debug.LogError(assetBundles[i] + " ---该assetbundle 不存在,请注意package 是否配置正确");
						continue;
					}

                    var assetBundle = resourcesManifest.Data.AssetBundles[assetBundles[i]];
                    // a bundle that is not native will be downloaded, so account for it
					// in the download size.
					if (assetBundle.IsNative == false)
					{
                        var item = new AssetDownloadItem(assetBundle.AssetBundleNameWithVersion(), assetBundle.IsCompress ? assetBundle.CompressSize : assetBundle.Size, assetBundle.IsCompress);
						list.Add(item);
					}
				}
			}
			//非assetbundle也加上他的大小
			foreach (var assetData in pkg.AssetsAndBundles.Values)
			{
				if (assetData.AssetType == emPackAssetType.File)
				{
					list.Add(new AssetDownloadItem(assetData.Name, assetData.Size, false));
				}
			}
			return list;
		}

	}
}
