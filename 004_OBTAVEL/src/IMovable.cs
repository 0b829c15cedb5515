public interface IMovable
{
    void StopMove();
}
