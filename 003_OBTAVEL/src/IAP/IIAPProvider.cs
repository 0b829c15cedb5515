namespace OBTAVEL.IAP
{
}
