// A plain stand-in for the Android side: the page API, under its Java name.
using System;

namespace com.page.biz
{
    public class GameApi
    {
        public static void removePage() { Console.WriteLine("[Android] page removed"); }
    }
}
