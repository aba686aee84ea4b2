/*
 * Holds a point with a fixed short Id and two settable double coordinates, printed as "ID:<Id>", a
 * tab, then "A,B".
 */
namespace SafetyDesigner.BinObj.Gs.Folder
{
    public class AreaPoint
    {
        public short Id { get; }
        public double A { get; set; }
        public double B { get; set; }


        public AreaPoint(short id, double a, double b)
        {
            Id = id;
            this.A = a;
            this.B = b;
        }

        public override string ToString()=>$"ID:{Id}\t{A},{B}";
    }
}
