// A plain stand-in for the Android side: the ad SDK, under its Java name. Each call prints what a
// device would show; a rewarded video is always watched to the end.
using System;
using com.unity3d.player;

namespace com.ixlenex
{
    public class AcadeAnkle
    {
        public static string handleName;
        private static int[] icon; // x, y, w, h of the shown video icon; null while none is shown

        public static void init(Activity activity) { Console.WriteLine("[Android] ad SDK ready"); }

        public static void setHandleName(Activity activity, string name)
        {
            handleName = name;
            Console.WriteLine("[Android] ad results go to " + name);
        }

        public static void showBanner(Activity activity, string position) { Console.WriteLine("[Android] banner at " + position); }

        public static void closeBannerAd(Activity activity) { Console.WriteLine("[Android] banner closed"); }

        public static void shareFb(Activity activity) { Console.WriteLine("[Android] share dialog"); }

        public static void showFullAd(Activity activity, string type) { Console.WriteLine("[Android] full-screen ad " + type); }

        public static void showVideo(Activity activity, string type)
        {
            Console.WriteLine("[Android] rewarded video " + type + " watched to the end");
            UnityPlayer.UnitySendMessage(handleName, "handleResult", "1");
        }

        public static void showExitDialog(Activity activity, string message) { Console.WriteLine("[Android] exit dialog: " + message); }

        public static void toast(string text) { Console.WriteLine("[Android] toast: " + text); }

        public static void showAlertDialog(string message) { Console.WriteLine("[Android] alert: " + message); }

        public static void showVideoIcon(string imgName, string position, int x, int y, int w, int h, bool animation)
        {
            icon = new[] { x, y, w, h };
            Console.WriteLine($"[Android] video icon {imgName} at {position}: x {x}, y {y}, {w}x{h}, animation {animation}");
        }

        public static void showLargeIcon(string imageName, string position, int x, int y, int w, int h)
        {
            Console.WriteLine($"[Android] large icon {imageName} at {position}: x {x}, y {y}, {w}x{h}");
        }

        public static void hiddenVideoIcon()
        {
            icon = null;
            Console.WriteLine("[Android] video icon hidden");
        }

        public static bool checkVideoIconClick(float x, float y)
        {
            bool inside = icon != null && x >= icon[0] && x < icon[0] + icon[2] && y >= icon[1] && y < icon[1] + icon[3];
            Console.WriteLine($"[Android] tap at {x},{y} inside the video icon: {inside}");
            return inside;
        }

        public static void sendGameMenuCallBack() { Console.WriteLine("[Android] game menu"); }
    }
}
