namespace Dalvolia.LDraw
{
}
