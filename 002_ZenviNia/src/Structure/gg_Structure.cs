using System.Xml.Serialization;

namespace ZenviNia.Structure
{
}
