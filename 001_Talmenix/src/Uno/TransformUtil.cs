using System.Collections.Generic;
using UnityEngine;

namespace Talmenix.Uno
{
	/// <summary>
	/// Helpers for combining clothing meshes onto a character's skeleton.
	/// </summary>
	public class TransformUtil
	{
		/// <summary>
		/// 换装
		/// </summary>
		/// <param name="playerBody">Target, Player controller body.</param>
		/// <param name="cloth">Cloth which from player resource(include all weared cloths , but only support SkinnedMeshRenderer)</param>
		public static void ChangeCloth(Transform playerBody, params Transform[] cloth) {
			if (playerBody == null || cloth == null) return;
			var renderers = new List<SkinnedMeshRenderer>();
			for (int i = 0; i < cloth.Length; i++) {
				if (cloth[i] != null) {
					// Inactive children are included too.
					renderers.AddRange(cloth[i].GetComponentsInChildren<SkinnedMeshRenderer>(true));
				}
			}

			if (renderers.Count == 0) return;

			var bodyTrans = playerBody.GetComponentsInChildren<Transform>();

			var cis = new List<CombineInstance>();
			var mats = new List<Material>();
			var bones = new List<Transform>();
			SkinnedMeshRenderer skr;
			for (int i = 0; i < renderers.Count; i++) {
				skr = renderers[i];

				var ci = new CombineInstance();
				ci.mesh = skr.sharedMesh;
				cis.Add(ci);
				mats.AddRange(skr.sharedMaterials);
				for (int y = 0; y < skr.bones.Length; y++) {
					bones.Add(skr.bones[y]);
					for (int x = 0; x < bodyTrans.Length; x++) {
						// Bones are matched to the body by name, first match wins. A cloth bone
						// with no body match keeps its own slot, so later bone indices stay in place.
						if (skr.bones[y].name == bodyTrans[x].name) {
							bones[bones.Count - 1] = bodyTrans[x];
							break;
						}
					}
				}
			}

			skr = playerBody.GetComponent<SkinnedMeshRenderer>();
			if (skr == null) {
				skr = playerBody.gameObject.AddComponent<SkinnedMeshRenderer>();
			}
			skr.sharedMesh = new Mesh();
			// mergeSubMeshes is false, so each source mesh stays its own submesh and lines up with
			// its materials in order. useMatrices is false, so source transforms are ignored.
			skr.sharedMesh.CombineMeshes(cis.ToArray(), false, false);
			// Named after cloth[0], so cloth[0] must be non-null even though null entries are
			// skipped above.
			skr.sharedMesh.name = cloth[0].name;
			skr.bones = bones.ToArray();
			// Assigning .materials instantiates copies, so the shared materials are not edited.
			skr.materials = mats.ToArray();
		}
	}
}
