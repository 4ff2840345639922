/*
 * Base for lazily created data models. Its constructor, which also runs DataSaveManager's static
 * setup, subscribes the instance to reload and save events and to UpdateModel. It then invokes
 * UpdateModel with itself, so Load runs at creation.
 */
using System;
using UnityEngine.Events;

namespace UtilityTools.Project.Base
{
    [Serializable]
    public abstract class ModleBase<T> : LazyNoMonoSingleton<T>, IModleBase where T : class, new()
    {
        public abstract void Save();

        protected abstract void Load(IModleBase modelBase);

        public ModleBase()
        {
            DataSaveManager.UpdateDataEvent.AddListener(Load);
            DataSaveManager.SaveDataEvent.AddListener(Save);
            DataSaveManager.UpdateModel += Load;
            DataSaveManager.UpdateModel(this);
        }

        public virtual void Load()
        {
            this.Load(this);
        }
    }
}
