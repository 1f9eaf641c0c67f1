/*
 * Defines named constants with no explicit values, so each member's integer value comes only from
 * its place in the list, starting at zero and counting up by one.
 */
namespace RendaVia
{
    public enum TaskPrio
    {
        /// <summary>
        /// SYSTEM_TOP is first, so its value is 0.
        /// </summary>
        SYSTEM_TOP,
        SYSTEM_INITTASK,
        SYSTEM_FPS_CALC,
        SYSTEM_GETINPUT,
        SYSTEM_MUSIC,
        SYSTEM_RENDER3D,
        SYSTEM_MOUSERIGHT_CONTROLLER,
        SYSTEM_SCRIPT3D,
        PRIO_EVENTMODELREND,
        PRIO_CONTROLLER_3DMAIN,
        PRIO_TEST3D,
        PRIO_FIELD,
        SYSTEM_RENDER2D,
        PRIO_SAVEANDLOAD,
        PRIO_MAIN,
        PRIO_MAP,
        PRIO_CONTROLLER_OPENING,
        PRIO_EVENT,
        PRIO_CONTROLLER_MAIN,
        PRIO_CONTROLLER_EVENT,
        PRIO_CONTROLLER_ENDING,
        SYSTEM_SCRIPTINTERFACE,
        SYSTEM_LOGO,
        PRIO_OPENING_BUTTON,
        PRIO_EVENTMAINBACK,
        PRIO_TESTDRAW,
        PRIO_TEXTBOX,
        SYSTEM_MESSAGEBOX,
        SYSTEM_FADEOUTIN,
        SYSTEM_CURSOLDRAW,
        SYSTEM_DEBUGMESSAGE,
        PRIO_MODECONTROLLER,
        /// <summary>
        /// SYSTEM_TAIL is last, with value 32; adding, removing or moving any member above it
        /// changes the value of every member that follows.
        /// </summary>
        SYSTEM_TAIL
    }
}
