// Stands in for Grasshopper.Kernel.GH_InstanceDescription: the name, nickname, description and ribbon place of an object.
namespace Grasshopper.Kernel
{
    public partial class GH_InstanceDescription
    {
        public GH_InstanceDescription() { }

        public GH_InstanceDescription(string name, string nickname, string description, string category, string subcategory)
        {
            Name = name;
            NickName = nickname;
            Description = description;
            Category = category;
            SubCategory = subcategory;
        }

        public GH_InstanceDescription(GH_InstanceDescription other)
            : this(other.Name, other.NickName, other.Description, other.Category, other.SubCategory) { }

        public string Name { get; set; }
        public string NickName { get; set; }
        public string Description { get; set; }
        public string Category { get; set; }
        public string SubCategory { get; set; }
    }
}
