namespace Talmenix.Uno
{
    /// <summary>
    /// 播放模式. AudioChannel.IsAbleToPlay knows the first six; every other name is an alias with
    /// the value of one of them (saved data and assets hold the values).
    /// </summary>
    public enum AudioPlayMode
    {
        /// <summary>plays only when nothing is current in the channel</summary>
        Default,
        /// <summary>replaces the current audio unless it has the same key</summary>
        IgnoreFromSameKey,
        /// <summary>replaces the current audio when the new Priority number is lower</summary>
        Priority,
        /// <summary>always replaces the current audio</summary>
        Interrupt,
        /// <summary>plays beside the others, up to MaxNumAllowed of one key</summary>
        Multiple,
        /// <summary>plays beside the others unless one with the same key is in the channel</summary>
        MultipleIgnoreSameKey,

        // Other names for the modes above.
        Once = IgnoreFromSameKey,
        Single = IgnoreFromSameKey,
        第一次不播放第二次覆盖 = IgnoreFromSameKey,
        找不到从0开始进行播放 = IgnoreFromSameKey,
        只有一个 = Priority,
        马上播放 = Interrupt,
        RestartAndStop = Interrupt,
        SoundEffect = Multiple,
        OneShot = Multiple,
        RepeatAlways = Multiple,
        没有就创建 = MultipleIgnoreSameKey,
    }
}
