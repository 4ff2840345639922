namespace Talmenix.Uno.UniApi {
    /// <summary>
    /// The platforms a scripting method is offered on.
    /// </summary>
    public enum UniApiPlatform {
        All,
    }
}
