/*
 * Parses one command-line argument as an int, with -1 on failure.
 */
namespace LEDBarController
{
    class TypeConverter
    {
        public static int ParseArgument(string[] strArgs, int index)
        {
            int c_value = -1;
            try
            {
                // Any failure, such as a bad index, null or non-numeric text, leaves -1; e.g.
                // ["5"] at index 0 gives 5, and at index 1 gives -1.
                c_value = int.Parse(strArgs[index]);

            }
            catch
            {

            }
            return c_value;
        }
    }
}
