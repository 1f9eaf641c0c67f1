/*
 * Keeps a main/sub mode history in static fields: a queued next mode, the current mode and two
 * earlier modes. Calc moves every slot back one step so the queued mode becomes current, and
 * Recall moves them forward again, restoring the previous mode and re-queuing the one it leaves.
 * Both end by passing the current main mode, as an int, to SetIFMode. Callers queue a mode with
 * SetNextMode before calling Calc.
 */
namespace RendaVia
{
    public class CL8MC
    {


        static MAINMODE BeforeMMode;
        static int BeforeSMode;
        static MAINMODE BeforeMMode2;
        static int BeforeSMode2;
        static MAINMODE CurMMode;
        static int CurSMode;
        static MAINMODE NextMMode;
        static int NextSMode;

        public static void Calc()
        {
            // Slots shift from the oldest first, so each value is copied before it is overwritten;
            // the old BeforeMMode2 value is dropped.
            BeforeMMode2 = BeforeMMode;
            BeforeSMode2 = BeforeSMode;

            BeforeMMode = CurMMode;
            BeforeSMode = CurSMode;

            CurMMode = NextMMode;
            CurSMode = NextSMode;

            Jalvirix.JalvirixFunc.SetIFMode((int)CurMMode);

            return;
        }

        public static void Recall()
        {
            NextMMode = CurMMode;
            NextSMode = CurSMode;


            CurMMode = BeforeMMode;
            CurSMode = BeforeSMode;


            // BeforeMMode2 keeps its value, so with Before2=A, Before=B, Cur=C, Recall gives
            // Next=C, Cur=B, Before=A, Before2=A, and further Recalls stop at A.
            BeforeMMode = BeforeMMode2;
            BeforeSMode = BeforeSMode2;

            Jalvirix.JalvirixFunc.SetIFMode((int)CurMMode);
        }

        public static MAINMODE GetCurMMode()
        {
            return CurMMode;
        }

        public static int GetCurSMode()
        {
            return CurSMode;
        }

        public static MAINMODE GetNextMMode()
        {
            return NextMMode;
        }

        public static int GetNextSMode()
        {
            return NextSMode;
        }

        public static MAINMODE GetBeforeMMode()
        {
            return BeforeMMode;
        }

        public static int GetBeforeSMode()
        {
            return BeforeSMode;
        }

        public static void SetNextMode(MAINMODE main, int sec)
        {
            NextMMode = main;
            NextSMode = sec;
        }

        public bool IsModeChange()
        {
            // True when either the main or the sub part of the queued mode differs from the
            // current one; unlike the other methods this one is not static.
            bool changeflg = true;

            if ((CurMMode == NextMMode) && (CurSMode == NextSMode))
            {
                changeflg = false;
            }

            return changeflg;
        }



    }
}
