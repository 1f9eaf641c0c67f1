/*
 * A base task node linked to its neighbours through PrevTask and NextTask. Proc runs
 * MainFunc[FuncNumber], so subclasses fill MainFunc and change FuncNumber to switch steps.
 */
using System;

namespace Jalvirix
{
    public class Task : IDisposable
    {
        public TaskState State;
        public int Prio;
        public TaskType Type;
        public taskMainFunc[] MainFunc = null;
        public int FuncNumber = 0;
        public int IsRewriteTexture = -1;
        public Task PrevTask;
        public Task NextTask;

        public void Dispose()
        {
        }
        public virtual void End()
        {
            Dispose();
        }

        public virtual void Proc()
        {
            MainFunc[FuncNumber]();
        }
    }
}
