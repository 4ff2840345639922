/*
 * A counter model built on ModleBase. Add and Consume change Num and then dispatch a string
 * notification keyed by SavedKey, so listeners for that key can refresh. Consume always calls
 * Save, and Add saves only when asked.
 */
namespace UtilityTools.Project.Base
{
    public class CommonIntModel :  ModleBase<CommonIntModel>,ICommonIntModel
    {
        public string SavedKey = "TestCommonIntModel";
        public int Num { get; set; }

        /// <summary>
        /// Because of the clamp in Consume, Num is never negative after Consume, so zero means
        /// empty.
        /// </summary>
        public bool HasData => Num > 0;

        public void SetSavedKey(string savedKey)
        {
            SavedKey = savedKey;
        }

        public virtual void Add(int num = 1, bool save = true)
        {
            Num += num;
            if (save)
                Save();
            NotificationManager<string>.Instance.DispatchEvent(SavedKey);
        }

        public virtual void Consume(int num = 1)
        {
            Num -= num;
            // A floor at zero: consuming 5 from 3 leaves 0, not -2.
            if (Num < 0)
                Num = 0;
            Save();
            NotificationManager<string>.Instance.DispatchEvent(SavedKey);
        }

        public override void Save()
        {
        }

        protected override void Load(IModleBase modelBase)
        {

        }
    }
}
