using System.Collections.Generic;
using Component.Branding;

namespace DRALADEX.Branding.Services
{
    /// <summary>
    /// Lists this app's brands and the one the package names.
    /// </summary>
    public interface ISubBrandService
    {
        List<BrandInfo> GetSupportedBrands();
        BrandInfo GetDefaultBrand();
    }
}
