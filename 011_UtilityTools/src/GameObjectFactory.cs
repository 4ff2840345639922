/*
 * Fulfils IObjectFactory by cloning the prefab given at construction, and every Create call
 * returns a new instance.
 */
using UnityEngine;

namespace UtilityTools
{
    public class GameObjectFactory : IObjectFactory<GameObject>
    {
        private readonly GameObject _prefab;

        public GameObjectFactory(GameObject prefab)
        {
            _prefab = prefab;
        }

        public GameObject Create()
        {
            return GameObject.Instantiate(_prefab);
        }
    }
}
