namespace velveTo
{
}
