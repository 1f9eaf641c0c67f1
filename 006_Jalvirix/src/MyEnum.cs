/*
 * Declares enumerations shared across the namespace, with explicit values where given so they can
 * be cast to and from int, and IntVector3, a plain struct of three integer components.
 */
namespace Jalvirix
{
	public enum CAMERADATA
	{
		TARGET = 0,

		POSITION = 1,
	}

	public enum CURSOL_HANTEI
	{
		NO			= 0,

		ABOVE		= 1,

		RIGHT_KEEP	= 2,
		RIGHT_UP	= 3,
		LEFT_KEEP	= 4,
		LEFT_UP		= 5,
	}




	public enum MotionType
	{
		Stand=0 ,//立ち
		Walk ,//歩き
		Run ,//走り
		
	}

	public enum DATATYPE
	{
		ROTE = 0,

		SIZE = 1,

		POSI = 2,
	}

	public enum DATAVEC
	{
		X = 0,

		Y = 1,

		Z = 2,
	}
	public struct IntVector3
	{
		public int X;
		public int Y;
		public int Z;

	}
	public enum MODELTYPE
	{
		SKINNNED =	0,

		GENERAL	 = 1,

		SIBGENERAL = 2,
	}

	public enum FrameType
	{
		NORMAL		= 0,

		ANIMATION	= 1,

		SKINNNEDMESH= 2,

		SIB_NORMAL = 3,
	}
}
