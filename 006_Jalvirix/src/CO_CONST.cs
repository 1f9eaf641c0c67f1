/*
 * Shared constants: NOCHANGE (-1), ZEROMAT set to the identity matrix, and twelve consecutive slot
 * indices 0 to 11 for size, position, rotation, alpha, texture number and dest.
 */
using Microsoft.DirectX;

namespace Jalvirix
{
    public class CO_CONST
    {
        public const int NOCHANGE = -1;

        public static Matrix ZEROMAT = Matrix.Identity;

        /// <summary>
        /// These indices are static fields rather than const, so they can be reassigned at run
        /// time.
        /// </summary>
        public static int SIZE_X = 0;
        public static int SIZE_Y = 1;
        public static int SIZE_Z = 2;
        public static int POSI_X = 3;
        public static int POSI_Y = 4;
        public static int POSI_Z = 5;
        public static int ROTATE_YAW = 6;
        public static int ROTATE_PITCH = 7;
        public static int ROTATE_ROLL = 8;
        public static int ALPHA = 9;
        public static int TEXNUM = 10;
        public static int ISDEST = 11;
    }
}
