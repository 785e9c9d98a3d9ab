using System.Collections.Generic;
using Component.Branding;

namespace DRALADEX.Branding.Services
{
    /// <summary>
    /// Resolves brands from the namespace named by the package's second segment.
    /// </summary>
    public interface ISubBrandService
    {
        List<BrandInfo> GetSupportedBrands();
        BrandInfo GetDefaultBrand();
    }
}
