/*
 * Holds the game's sound effects as static fields. Init loads each one from a WAV file under
 * data/sound/effect with its own number, and End ends them all. Every field is null until Init
 * runs.
 */
using Jalvirix;

namespace RendaVia
{
        public static class CL7M
        {
                public static Jalvirix.Sound ButtonClickSound;
                public static Jalvirix.Sound BattleSound;
                public static Jalvirix.Sound PointAttackSound;
                public static Jalvirix.Sound AreaClearSound;
                public static Jalvirix.Sound ConfuseSound;
                public static Jalvirix.Sound NextTurnSound;
                public static Jalvirix.Sound UnitGetSound;

                //初期化
                public static void Init()
                {
                        // The second argument is passed straight to Jalvirix.Sound. It is -1000
                        // for most sounds, -1200 for AreaClearSound and -500 for UnitGetSound.
                        ButtonClickSound = new Jalvirix.Sound("data/sound/effect/se_maoudamashii_system48.wav", -1000);
                        BattleSound = new Jalvirix.Sound("data/sound/effect/se_maoudamashii_battle17.wav", -1000);
                        PointAttackSound = new Jalvirix.Sound("data/sound/effect/se_maoudamashii_battle16.wav", -1000);
                        AreaClearSound = new Jalvirix.Sound("data/sound/effect/se_maoudamashii_system29.wav", -1200);
                        ConfuseSound = new Jalvirix.Sound("data/sound/effect/se_maoudamashii_system08.wav", -1000);
                        NextTurnSound = new Jalvirix.Sound("data/sound/effect/se_maoudamashii_system47.wav", -1000);
                        UnitGetSound = new Jalvirix.Sound("data/sound/effect/se_maoudamashii_onepoint08.wav", -500);
                }

                //終了
                public static void End()
                {
                        // There are no null checks here, so End must follow Init; calling it first
                        // throws NullReferenceException on the first field.
                        ButtonClickSound.End();
                        BattleSound.End();
                        PointAttackSound.End();
                        AreaClearSound.End();
                        ConfuseSound.End();
                        NextTurnSound.End();
                        UnitGetSound.End();
                }
        }
}
