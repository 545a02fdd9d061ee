/*
 * Attribute carrying a product code string and a product GUID string, which may be applied to
 * assemblies or classes, several times each. GetProductInfoAttributes reads the instances applied
 * to the executing assembly itself, not those on its classes.
 */
using System;
using System.Reflection;

namespace C1.Util.Licensing
{
  /// <summary>
  /// Holds the product code and the product GUID of an assembly or a class.
  /// </summary>
  [AttributeUsage(AttributeTargets.Assembly | AttributeTargets.Class, Inherited = false, AllowMultiple = true)]
  internal class C1ProductInfoAttribute : Attribute
  {
    private string _productCode;
    private string _productGUID;

    public C1ProductInfoAttribute(string productCode, string productGUID)
    {
      _productCode = productCode;
      _productGUID = productGUID;
    }

    public string ProductCode
    {
      get { return _productCode; }
    }

    public string ProductGUID
    {
      get { return _productGUID; }
    }

    public static C1ProductInfoAttribute[] GetProductInfoAttributes()
    {
      // GetCustomAttributes with a type returns an array of that type, which is empty when none is
      // applied.
      return Assembly.GetExecutingAssembly().GetCustomAttributes(typeof(C1ProductInfoAttribute), false) as C1ProductInfoAttribute[];
    }
  }
}
