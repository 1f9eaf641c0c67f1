/*
 * Declares SceneController, a Task subclass whose constructor does nothing.
 */
using System.Windows.Forms;

namespace Jalvirix
{
    public class SceneController:Task
    {
        public SceneController()
        {
        }
    }
}
