/*
 * Defines a single enum whose members take implicit integer values in declaration order, so each
 * member's position in the list is its value.
 */
namespace RendaVia
{
    /// <summary>
    /// No member sets an explicit value, so inserting, removing or reordering a member shifts the
    /// value of every member after it, and the trailing number comments would then be stale.
    /// </summary>
    public enum TaskPrio
    {
        /// <summary>
        /// At zero, this is also what default(TaskPrio) and an uninitialised TaskPrio field hold.
        /// </summary>
        SYSTEM_TOP,                   //0
        SYSTEM_INITTASK,              //1
        SYSTEM_FPS_CALC,              //2
        SYSTEM_GETINPUT,              //3
        SYSTEM_MUSIC,                 //4
        SYSTEM_RENDER3D,              //5
        SYSTEM_MOUSERIGHT_CONTROLLER, //6
        SYSTEM_SCRIPT3D,              //7
        PRIO_EVENTMODELREND,          //8
        PRIO_CONTROLLER_3DMAIN,       //9
        PRIO_TEST3D,                  //10
        PRIO_FIELD,                   //11
        SYSTEM_RENDER2D,              //12
        PRIO_OPED,                    //13
        PRIO_MAIN,                    //14
        PRIO_CONTROLLER_OPENING,      //15
        PRIO_SAVEANDLOAD,             //16
        PRIO_MAP,                     //17
        PRIO_EVENT,                   //18
        PRIO_CONTROLLER_MAIN,         //19
        PRIO_CONTROLLER_EVENT,        //20
        PRIO_CONTROLLER_ENDING,       //21
        SYSTEM_SCRIPTINTERFACE,       //22
        SYSTEM_LOGO,                  //23
        PRIO_OPENING_BUTTON,          //24
        PRIO_EVENTMAINBACK,           //25
        PRIO_TESTDRAW,                //26
        PRIO_TEXTBOX,                 //27
        SYSTEM_MESSAGEBOX,            //28
        SYSTEM_FADEOUTIN,             //29
        SYSTEM_CURSOLDRAW,            //30
        SYSTEM_DEBUGMESSAGE,          //31
        PRIO_MODECONTROLLER,          //32
        /// <summary>
        /// Being last, this has the largest value.
        /// </summary>
        SYSTEM_TAIL                   //33
    }
}
