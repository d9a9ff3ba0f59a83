// Stand-in for the maker's GALREVAN.Framework package, which no registry serves:
// only the types and members that the order domain calls.
using System.Security.Cryptography;
using System.Text;

namespace GALREVAN.Framework.Entities
{
    public class BaseApplicationEntity
    {
    }

    public class LabelsObj
    {
    }
}

namespace GALREVAN.Framework.Entities.Interfaces
{
    public interface IApplicationEntity
    {
    }
}

namespace GALREVAN.Framework.Entities.Metadata
{
    public class MetadataValue
    {
    }

    public interface IMetadataContentObjs
    {
    }
}

namespace GALREVAN.Framework.Entities.Enums
{
    public enum StatusEnum
    {
    }
}

namespace GALREVAN.Framework.Common
{
    public static class GuidUtils
    {
        /// <summary>
        /// The same string always gives the same Guid: the MD5 hash of its UTF-8 bytes.
        /// </summary>
        public static Guid GenerateGuidFromString(string value)
        {
            return new Guid(MD5.HashData(Encoding.UTF8.GetBytes(value)));
        }
    }
}

namespace GALREVAN.Framework.ApiUtils.Authentication
{
    public class RequestUser
    {
    }
}
