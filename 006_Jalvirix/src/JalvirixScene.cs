/*
 * Data holders for scenes: JalvirixScene keeps a number, name, comment, connected scene numbers,
 * an interface and a list of JalvirixSequence entries. Each sequence holds NextSceneNum and
 * NextSequenceNum lists. Links between them are integer numbers, not object references.
 * JalvirixScene.End ends each sequence and empties the list.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace Jalvirix
{
    public class JalvirixSequence :IDisposable
    {
        public int SequenceNumber = -1;
        public string SequenceName = "";
        public string SequenceComment = "";
        public List<int> NextSceneNum = null;
        public List<int> NextSequenceNum = null;

        public JalvirixSequence(int sequencenum,string sequencename)
        {
            SequenceName = sequencename;
            SequenceNumber = sequencenum;
            NextSceneNum = new List<int>();
            NextSequenceNum = new List<int>();
        }

        public void End()
        {
            Dispose();
        }

        public void Dispose()
        {
        }
    }

    public class JalvirixScene :IDisposable
    {
        public int SceneNumber = -1;
        public string SceneName = "";
        public string SceneComment = "";
        public List<int> ConnectedSceneNumber = null;
        public SceneInterface Interface = null;
        public List<JalvirixSequence> Sequence = null;
        public JalvirixScene(int scenenum, string scenename)
        {
            SceneNumber = scenenum;
            SceneName = scenename;
            ConnectedSceneNumber = new List<int>();
            Sequence = new List<JalvirixSequence>();
        }
        public void End()
        {
            for (int i = 0; i < Sequence.Count; i++)
            {
                Sequence[i].End();
            }
            Sequence.Clear();
        }
        public void Dispose()
        {
        }
    }

    public class SceneInterface :IDisposable
    {
        public List<int> UseGraphNum = null;
        public List<IntarfaceSequence> Sequence = null;
        public SceneInterface(int intarface_taskprio)
        {
            UseGraphNum = new List<int>();
            Sequence = new List<IntarfaceSequence>();

            // Each SceneInterface that is built adds a new IntarfaceController as a SYSTEM task at
            // the given priority, so every construction adds one more task.
            TaskManager.Add(new IntarfaceController(), TaskType.SYSTEM, intarface_taskprio);
        }

        public void Dispose()
        {
        }
    }
}
