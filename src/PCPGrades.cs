/*
 * Holds nine scoring weights copied by position from an array into named fields; the array needs
 * at least nine entries, or the constructor throws IndexOutOfRangeException.
 */
namespace WpfApplication2
{
    class PCPGrades
    {
        public double def;
        public double block, dz;
        public double alley;
        public double capture, edible;
        public double corner, row;
        public double free;

        public PCPGrades(double[] vals)
        {
            def = vals[0];

            block = vals[1];
            dz = vals[2];

            alley = vals[3];

            capture = vals[4];
            edible = vals[5];

            corner = vals[6];
            row = vals[7];

            free = vals[8];
        }
    }
}
