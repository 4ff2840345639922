/*
 * Wraps an MB3_MeshBaker component added to a given game object. Combine bakes the listed objects
 * into one result object, and SetCombineActive and GetResultObj act on that result, so both need
 * Combine to have run first.
 */
using DigitalOpus.MB.Core;
using UnityEngine;

namespace MathStartNum
{
    public class MeshBakerCombine
    {
        private MB3_MeshBaker _meshBaker;

        public MeshBakerCombine(GameObject gameObject)
        {
            _meshBaker = gameObject.AddComponent<MB3_MeshBaker>();
        }

        public void Combine(GameObject[] objsCombine, GameObject[] objsDeleteCombine)
        {
            _meshBaker.AddDeleteGameObjects(objsCombine, objsDeleteCombine, true);
            _meshBaker.Apply(null);
            // The baked result is parented under the baker's own object.
            _meshBaker.meshCombiner.resultSceneObject.transform.SetParent(_meshBaker.transform);
        }

        public void SetCombineActive(bool isActive)
        {
            _meshBaker.meshCombiner.resultSceneObject.SetActive(isActive);
        }

        public GameObject GetResultObj()
        {
            return _meshBaker.meshCombiner.resultSceneObject;
        }

    }

}
