public interface IObstacle
{
    void Splash();
    void Destroy();
}
