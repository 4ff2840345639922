namespace UtilityTools
{
    /// <summary>
    /// A coroutine host that lives across scene loads, for code that has no MonoBehaviour of its own.
    /// </summary>
    public class MyCoroutine : MonoSingleton<MyCoroutine>
    {
        protected override void OnAwake()
        {
            gameObject.DontDestroyOnLoad();
        }
    }
}
