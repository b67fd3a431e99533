namespace ZenviNia.Structure.SAP
{
}
