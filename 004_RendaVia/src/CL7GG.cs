// これがクラスだよん

namespace RendaVia
{
        /// <summary>
        /// Static holders for the game's interface screens; every field is null until Init runs.
        /// </summary>
        public static class CL7GG
        {
                public static Jalvirix.JalvirixInterface SelectMainIF;
                public static Jalvirix.JalvirixInterface SelectDataIF;
                public static Jalvirix.JalvirixInterface MainTexWindowIF;
                public static Jalvirix.JalvirixInterface EventMessageIF;
                public static Jalvirix.JalvirixInterface NaiseiKekkaIF;
                public static Jalvirix.JalvirixInterface NewUnitIF;
                public static Jalvirix.JalvirixInterface S_ChoiseIF;
                public static Jalvirix.JalvirixInterface EndingIF;
                public static Jalvirix.JalvirixInterface JH_ChoiseIF;

                /// <summary>
                /// Creates each interface from its name string with no sound.
                /// InitTaskSetTask.Init_0 calls this right after loading the interface file.
                /// Calling Init again replaces every field with a new instance.
                /// </summary>
                public static void Init()
                {
                        // Button index 1 is set to NOUSE_0 right after creation, so it starts in
                        // that state each time Init runs.
                        SelectMainIF = new Jalvirix.JalvirixInterface("SELECTMAIN", (Jalvirix.Sound)null);
                        //セーブできないように設定
                        SelectMainIF.Button[1].SetButtonStatus(Jalvirix.JalvirixButton.ButtonStatus.NOUSE_0);

                        SelectDataIF = new Jalvirix.JalvirixInterface("SELECTDATA", (Jalvirix.Sound)null);
                        
                        MainTexWindowIF = new Jalvirix.JalvirixInterface("MAINWINDOW", (Jalvirix.Sound)null);
                        EventMessageIF = new Jalvirix.JalvirixInterface("EVENTMESSAGE", (Jalvirix.Sound)null);

                        NaiseiKekkaIF = new Jalvirix.JalvirixInterface("NAISEIKEKKA", (Jalvirix.Sound)null);

                        NewUnitIF = new Jalvirix.JalvirixInterface("UNITGET", (Jalvirix.Sound)null);

                        S_ChoiseIF = new Jalvirix.JalvirixInterface("SEIRYOKU", (Jalvirix.Sound)null);

                        EndingIF = new Jalvirix.JalvirixInterface("ENDING", (Jalvirix.Sound)null);

                        // This is the last field assigned; any reader that runs before Init
                        // finishes can still find fields null.
                        JH_ChoiseIF = new Jalvirix.JalvirixInterface("UNITOK", (Jalvirix.Sound)null);
                }
        }
}
