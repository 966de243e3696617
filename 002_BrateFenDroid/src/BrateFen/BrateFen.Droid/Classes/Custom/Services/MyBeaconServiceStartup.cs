namespace BrateFen.Droid
{
}
