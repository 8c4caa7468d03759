/*
 * Describes one playable square by its index, occupancy and the corner and preCorner flags that
 * PCPBoard assigns, and scores a piece standing on it for the chosen side.
 */
namespace WpfApplication2
{
    internal class PCPSquare
    {
        int id;
        bool corner;
        bool preCorner;
        int occupied;
        public PCPSquare(int id, 
            int occupied, 
            bool corner, 
            bool preCorner)
        {
            this.id = id;
            this.occupied = occupied;
            this.corner = corner;
            this.preCorner = preCorner;
        }
        /// <summary>
        /// Kings score only by the flags: -corner/2 on a corner, +corner/4 on a preCorner, 0
        /// elsewhere. Men get a row value from id/4 that rises toward row 7 for white and toward
        /// row 0 for black. It is multiplied by grades.row, with corner or corner/2 added for the
        /// flags. E.g. a white man on 27 (row 6, preCorner) scores grades.corner/2 + 4 *
        /// grades.row.
        /// </summary>
        public double GetScore(bool white, PCPGrades grades, bool isKing)
        {
            if (isKing)
                return corner ? -grades.corner/2d
                    : preCorner ? grades.corner/4d
                     : 0;
            int rowScore = 0;
            if (id < 4) rowScore = white ? 1 : 5;
            else if (id > 3 && id < 8) rowScore = white ? 0 : 4;
            else if (id > 7 && id < 12) rowScore = white ? 0 : 3;
            else if (id > 11 && id < 16) rowScore = white ? 1 : 2;
            else if (id > 15 && id < 20) rowScore = white ? 2 : 1;
            else if (id > 19 && id < 24) rowScore = white ? 3 : 0;
            else if (id > 23 && id < 28) rowScore = white ? 4 : 0;
            else rowScore = white ? 5 : 1;

            return (corner ? grades.corner : preCorner ? grades.corner/2d : 0) + rowScore * grades.row;
        }
        public int GetId()
        {
            return id;
        }
        public int GetOcp()
        {
            return occupied;
        }
        public void SetOcp(int val)
        {
            occupied = val;
        }
        /// <summary>
        /// Keeps the id and both flags but takes the given occupancy.
        /// </summary>
        public PCPSquare Copy(int ocp)
        {
            return new PCPSquare(id, ocp, corner, preCorner);
        }
        public PCPSquare Copy()
        {
            return new PCPSquare(id, occupied, corner, preCorner);
        }
    }
}
