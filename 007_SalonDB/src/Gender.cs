/*
 * Numeric gender codes, with Male fixed at 0 and Female at 1.
 */
namespace SalonDB
{ 
    public enum Gender
    {
        Male = 0,
        Female = 1,
    }
    
    
}
