namespace zalteZa
{
}
