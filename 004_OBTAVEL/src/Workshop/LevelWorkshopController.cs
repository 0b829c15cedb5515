/*
 * Singleton for the Workshop game that keeps the player's age, read once from BufferManager in
 * Awake, and forwards autoplay requests to its LevelWorkshopAutoplay. PipingController reads
 * GetAge to decide whether solved pieces get a splash and lock.
 */
using UnityEngine;

namespace Workshop
{
    /// <summary>
    /// Контроллер игры "Мастерская"
    /// </summary>
    public class LevelWorkshopController : MonoBehaviour
    {
        private static LevelWorkshopController instance = null;

        /// <summary>
        /// Синглтон доступ к этому объекту
        /// </summary>
        public static LevelWorkshopController Instance { get { return instance; } set { } }

        /// <summary>
        /// Контроллер авто-демонстрации
        /// </summary>
        public LevelWorkshopAutoplay Autoplay;

        private int age;

        private void Awake()
        {
            if (instance == null)
            {
                instance = this;
                age = OBTAVEL.BufferManager.GetVar<int>(OBTAVEL.BufferManagerData.Vars.Age);
            }
            else
            {
                // Only this component is destroyed, not its GameObject, and the first instance
                // stays the one Instance returns.
                DestroyImmediate(this);
            }
        }

        private void Start()
        {
        }

        private void Update()
        {
        }

        public int GetAge()
        {
            return age;
        }

        public void SetAge(int _age)
        {
            age = _age;
        }

        public void StartAutoplay(int indexMicrogame)
        {
            Autoplay.StartAutoplay(indexMicrogame);
        }
    }
}
