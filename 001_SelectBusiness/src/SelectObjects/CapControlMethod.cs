/*
 * No explicit values, so noCapControl is 0 and method102 is 6.
 */
namespace SelectBusiness.SelectObjects
{
   public enum CapControlMethod
   {
      noCapControl,
      method1,
      method2,
      method3,
      method4,
      method101,
      method102
   }
}
