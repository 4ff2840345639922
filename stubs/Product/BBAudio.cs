// Stand-in for the product's native audio player (Talmenix.Product.BBAudio): keeps whether all sound is muted and
// whether its own sound is left out of the mute.
namespace Talmenix.Product
{
    public static class BBAudio
    {
        public static bool MuteAll { get; private set; }
        public static bool ExceptBBAudio { get; private set; }

        public static void SetMuteAll(bool mute) { SetMuteAll(mute, false); }

        public static void SetMuteAll(bool mute, bool exceptBBAudio)
        {
            ProductCalls.Record("BBAudio.SetMuteAll", mute, exceptBBAudio);
            MuteAll = mute;
            ExceptBBAudio = exceptBBAudio;
        }
    }
}
