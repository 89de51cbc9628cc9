/*
 * Holds ten balloon components as static fields, each built with its own row index from 0 to 9.
 * GetBallons gathers them into one array on its first call and returns that same array afterwards.
 */
namespace AdvGame.FScene
{
    public static class FAllBallons
    {
        private static FBallon[] ballons;

        public static FBallon[] GetBallons()
        {
            // The array holds the same instances as the fields, so frame state changed through one
            // is seen through the other. Ballon1 sits at index 0 and Ballon10 at index 9.
            if (ballons == null)
            {
                ballons = new FBallon[]
                {
                     Ballon1,
                     Ballon2,  
                     Ballon3,  
                     Ballon4,  
                     Ballon5,  
                     Ballon6,  
                     Ballon7,  
                     Ballon8,  
                     Ballon9,  
                    Ballon10
                };
            }
            return ballons;
        }

        public static FBallon Ballon1 = new FBallon(0);
        public static FBallon Ballon2 = new FBallon(1);
        public static FBallon Ballon3 = new FBallon(2);
        public static FBallon Ballon4 = new FBallon(3);
        public static FBallon Ballon5 = new FBallon(4);
        public static FBallon Ballon6 = new FBallon(5);
        public static FBallon Ballon7 = new FBallon(6);
        public static FBallon Ballon8 = new FBallon(7);
        public static FBallon Ballon9 = new FBallon(8);
        public static FBallon Ballon10 = new FBallon(9);
    }
}
