/*
 * Declares enumerations for mouse buttons, button status, task types and states, and keyboard
 * input, plus taskMainFunc, a parameterless void delegate.
 */
namespace Jalvirix
{
	public enum BUTTONDATA
	{
		MOUSELEFT	 = 0,
		MOUSERIGHT =1,
	}
	public enum BUTTONSTATUS
	{
		OFF	 = 0,
		ON	 = 1,
		PUSH =2,
		LEFT = 3,
	}
	public enum TaskType
	{
		SYSTEM = 0,

		GAMEPARTS = 1,
	}

	public enum TaskState
	{
		SYSTEM	= 0,
		
		ON		= 1,

		OFF		= 2,

		WAIT	= 3,

		KILL	= 4,
	}

	public delegate void taskMainFunc();

	public enum KEYBOARDDATA
	{
		UP		= 0,
		DOWN	= 1,
		RIGHT	= 2,
		LEFT	= 3,
		OK		= 4,
		CANCEL	= 5,
		OPTION	= 6,
	}

}
