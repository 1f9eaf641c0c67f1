/*
 * A task with one main step that advances the shared MusicController's fade and pending-track
 * handling on every Proc call.
 */
namespace Jalvirix
{
    public class MusicTask : Task
    {
        public MusicTask()
        {
            MainFunc = new taskMainFunc[1];
            MainFunc[0] = new taskMainFunc(MainCalc_0);

        }
        public void MainCalc_0()
        {
            GV.VARIABLE.MControl.FadeOutCalc();
        }
        public override void End()
        {
        }
    }
}
