namespace ZenviNia.Structure.StructLoads
{
}
