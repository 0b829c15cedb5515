using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

using OBTAVEL;
using OBTAVEL.Audio;
using System;
using OBTAVEL.SceneManagement;

namespace LevelParting
{
    /// <summary>
    /// Drives one cut-out part: the player drags the grinder along the outline drawn in m_Border,
    /// pixels near the grinder are painted black, and after enough are painted the part flies to
    /// its matching child under _shipParts.
    /// </summary>
    public class Parting : MonoBehaviour
    {
        public GameObject m_Grinder, m_Border;
        public GameObject _slisedPart;
        public GameObject _shipParts;
        public Texture2D m_ExampleTexture;
        public Spine.Unity.SkeletonAnimation GrinderAnimation;
        public GameObject m_Spark;

        [SerializeField]
        PartingController _partingController;

        bool isActive;
        List<Point> m_ControlPointList;
        Texture2D texture;

        /// <summary>
        /// Half-size in pixels of the square scanned and painted around the grinder; at 12 the
        /// square spans up to 24 by 24 pixels.
        /// </summary>
        public int value = 12;   // мера близости пикселей друг к другу

        // variabless
        Vector2 mouseClickPositon, m_COlliderCenterPosition, size;
        BoxCollider2D m_collider2D;
        SpriteRenderer m_SpriteRenderer;
        float width, height, left, right, top, bot;
        int x, y;

        Point m_Nearest1, m_Nearest2;

        // тут идут переменные для проверки того, что элемент вырезан
        int countResultPixels, currentResultPixels;
        Color color;
        float alfa;

        int startX, startY, finishX, finishY;

        public static event Callback startGringer;

        // Use this for initialization
        void Start()
        {
            isActive = true;
            _slisedPart.SetActive(true);

            // Overwrites any assigned texture, so the outline always comes from m_Border's own
            // sprite.
            m_ExampleTexture = m_Border.GetComponent<SpriteRenderer>().sprite.texture;
            m_Spark = m_Grinder.transform.Find("Spark").gameObject;
            GrinderAnimation.state.SetAnimation(0, "Idle", true);

            m_collider2D = gameObject.GetComponent<BoxCollider2D>();
            // Without a parent, width and height stay zero, left equals right, and the pixel
            // mapping divides by zero.
            if (transform.parent != null)
            {
                width = m_collider2D.size.x * transform.localScale.x * transform.parent.localScale.x;      // width of Rectangle
                height = m_collider2D.size.y * transform.localScale.y * transform.parent.localScale.y;     // height of Rectangle
            }

            left = m_collider2D.bounds.center.x - width / 2;   // x координата положения левого верхнего угла + трасстояние до стороны отлержении (середины сферы)
            right = m_collider2D.bounds.center.x + width / 2;  // x координата правого нижнего угла + трасстояние до стороны отлержении (середины сферы)
            top = m_collider2D.bounds.center.y + height / 2;   // y координата положения левого верхнего угла + трасстояние до стороны отлержении (середины сферы)
            bot = m_collider2D.bounds.center.y - height / 2;   // y координата положения правого нижнего угла + трасстояние до стороны отлержении (середины сферы)

            m_COlliderCenterPosition = m_collider2D.bounds.center; // получаем координаты центра основной текстуры

            m_SpriteRenderer = gameObject.GetComponent<SpriteRenderer>();
            Texture2D tex = m_SpriteRenderer.sprite.texture;          // получаем текстуру родного объекта
            // Paints a copy, so the shared sprite asset is never changed; the copy has the same
            // size as the original.
            texture = new Texture2D(tex.width, tex.height);      // создае клон текстуры родного обхекта
            texture.SetPixels32(tex.GetPixels32());                   // заполняем клон обхекта данными родной текстуры

            size = new Vector2(tex.width, tex.height);
            // The renderer keeps drawing the old sprite unless it is rebuilt around the copied
            // texture.
            m_SpriteRenderer.sprite = Sprite.Create(texture, new Rect(Vector2.zero, new Vector2(size.x, size.y)), new Vector2(0.5f, 0.5f));  // так как текстура остается неизменной нужно перезадать изображение через sprite

            m_SpriteRenderer = m_Border.GetComponent<SpriteRenderer>();
            tex = m_SpriteRenderer.sprite.texture;          // получаем текстуру родного объекта

            size = new Vector2(tex.width, tex.height);

            m_ControlPointList = new List<Point>();                                          // создаем список точек текстуры
            tex = m_Border.GetComponent<SpriteRenderer>().sprite.texture;  // получаем текстуру шаблона
            countResultPixels = 0;
            currentResultPixels = 0;
            color = Color.white;

            Color32[] firstColor32 = tex.GetPixels32();
            Color32[] copyColor32 = texture.GetPixels32();

            // Pixel indexing assumes the outline texture and the part texture have the same size;
            // a smaller part texture would index past copyColor32.
            for (int k = 0; k < tex.width; k++)
            {
                for (int j = 0; j < tex.height; j++)
                {
                    // Every visible outline pixel becomes a control point; only those also visible
                    // on the part become paintable white and count toward the goal.
                    if (firstColor32[k + j * tex.width].a > 0)
                    {
                        m_ControlPointList.Add(new Point(k, j));
                        if (copyColor32[k + j * tex.width].a > 0)
                        {
                            copyColor32[k + j * tex.width] = color;
                            countResultPixels++;
                        }
                    }
                }
            }

            // The white pixels are what ChekColorOfPixel looks for, so this step must run before
            // any cutting.
            texture.SetPixels32(copyColor32);
            texture.Apply();

            m_Nearest1 = new Point(0, 0);
            m_Nearest2 = new Point(0, 0);

            Debug.Log("Satrt sort list!!!!!!!");
            // SortList also starts the completion check, so the check never runs if the outline
            // has no visible pixels and tempList[0] throws.
            SortList();
        }

        void OnMouseDown()
        {
            if (!isActive) return;

            if (startGringer != null)
                startGringer();

            if (!AudioController.IsSoundPlaying("Tyrbinka"))
                AudioController.PlaySound("Tyrbinka", StreamGroup.FX, 1.0f);

            mouseClickPositon = Camera.main.ScreenToWorldPoint(Input.mousePosition);       // mouse position in world space 
            // Maps world x into pixel x by the ratio texture width / collider width; with width
            // 256 over 4 units, a click 1 unit from the left gives 64 - 1 = 63.
            x = Mathf.RoundToInt(texture.width / (right - left) * (mouseClickPositon.x - left)) - 1; // получаем х по цвету пикселей шаблона 
            y = Mathf.RoundToInt(texture.height / (top - bot) * (mouseClickPositon.y - bot)) - 1;   // получаем y по цвету пикселей шаблона 

            if (x < 0) x = 0;  // проверка на попадения как минимум граничных пикселей в очищаемую область
            if (y < 0) y = 0;  // проверка на попадения как минимум граничных пикселей в очищаемую область
            if (x >= texture.width) x = texture.width - 1; // проверка на попадения как минимум граничных пикселей в очищаемую область
            if (y >= texture.height) y = texture.height - 1;

            if (ChekColorOfGroupPixels())
            {
                ChangeGroupPixels();
                texture.Apply();
            }

            // Seeds the search from the raw click, replacing whatever ChekColorOfGroupPixels wrote
            // there.
            m_Nearest1.x = x;
            m_Nearest1.y = y;

            RotateGrinder();
        }

        void OnMouseUp()
        {
            AudioController.StopSound("Tyrbinka");
            StopSoundGrinder();
            GrinderAnimation.state.SetAnimation(0, "Idle", true);
            m_Spark.SetActive(false);
        }

        // сортировка контрольных точек по расстоянию 
        void SortList()
        {
            // Aliases the old list; it is emptied as points are taken, and the new list replaces
            // the field.
            List<Point> tempList = m_ControlPointList;       // добавляем в врменный список индексы массива точек пересечения
            int index = 0;
            float miniDistance, distance;
            Point target = new Point(0, 0);
            m_ControlPointList = new List<Point>();        // создаем список для сортированного списка контрольных точек

            // тут идет процесс отбриания точек которые очень близки к друг другу (расположены близко)
            m_ControlPointList.Add(tempList[0]);            // добавляем первый объект в отсотертированный список
            tempList.RemoveAt(0);                           // вырезаем первый объект из неотсортированного списка 
            // Greedy nearest-neighbour walk: each step takes the closest remaining point, so the
            // list follows the outline as a chain.
            while (tempList.Count > 0)                      // ищем ближайшую из оставшихся точек для 
            {
                index = 0;                                  // эта переменная хранит номер объекта с ближайшим расстоянием
                miniDistance = float.MaxValue;              // тут хранитмя минимальное расстояние между двумя точками
                target.x = m_ControlPointList[m_ControlPointList.Count - 1].x;   // целы очки зубчатого перемещения - х и у штрипсов
                target.y = m_ControlPointList[m_ControlPointList.Count - 1].y;   // если они пересекаются то нет смысла ставить новый штрипс 

                for (int i = 0; i < tempList.Count; i++)   // пробигаемся по оставшимся точкам
                {
                    // Squared distance, so the 3 below means points closer than about 1.7 pixels
                    // are dropped as duplicates.
                    distance = Distance(target, tempList[i], false);  // находим минимальное расстояние 
                    if (distance < miniDistance)
                    {
                        miniDistance = distance;
                        index = i;
                    }
                }

                // A dropped point is still removed, so the chain keeps starting from the last kept
                // point.
                if (miniDistance > 3f)
                {
                    m_ControlPointList.Add(tempList[index]);          // переназначаем точку
                }

                tempList.RemoveAt(index);                             // вырезаем найденную точку из неотсортированного списка 
            }
            StartCoroutine(ChekResult());
        }

        IEnumerator ChekResult()
        {
            // Waits until 70% of the paintable pixels are painted; with 1000 white pixels, 700
            // painted ends the cut.
            while (currentResultPixels < countResultPixels * 0.7f)
                yield return new WaitForSeconds(0.5f);

            m_Border.SetActive(false);

            int index = 0;
            
            // Matches ship children whose name contains the part name, ignoring case; if several
            // match, all tween but the callbacks share the last index.
            for (int i = 0; i < _shipParts.transform.childCount; i++)
            {
                if (_shipParts.transform.GetChild(i).name.ToLower().Contains(_slisedPart.name.ToLower()))
                {
                    index = i;
                    _slisedPart.transform.DOLocalRotate(_shipParts.transform.GetChild(i).localRotation.eulerAngles, 1.5f);
                    _slisedPart.transform.DOMove(_shipParts.transform.GetChild(i).position, 1.5f).OnComplete(() =>
                    {
                        _slisedPart.SetActive(false);
                        _shipParts.transform.GetChild(index).gameObject.SetActive(true);
                        bool resultIsNewBuild = true;
                        // The level ends only when every ship child is active, so inactive decoy
                        // children would block the end.
                        for (int j = 0; j < _shipParts.transform.childCount; j++)
                        {
                            if (!_shipParts.transform.GetChild(j).gameObject.activeSelf)
                            {
                                resultIsNewBuild = false;
                                break;
                            }
                        }
                        if (resultIsNewBuild)
                        {
                            _partingController.SetState(Enumerators.PartingStates.STATE_END);
                        }

                    });
                }
            }
            GrinderAnimation.state.SetAnimation(0, "Idle", true);
            AudioController.StopSound("Tyrbinka");
            m_Spark.SetActive(false);
            gameObject.GetComponent<SpriteRenderer>().enabled = false;
            // Stops further drags once the part is cut.
            isActive = false;
            GrinderAnimation.transform.parent.DORotate(Vector3.zero, 0.5f);
            yield break;
        }

        // получение длины вектора между двумя точками
        float Distance(Point p1, Point p2, bool returnCorrectValue = true)
        {
            // Pass false for the squared distance, which is cheaper when only the order matters.
            if (returnCorrectValue)
                return Mathf.Sqrt((p1.x - p2.x) * (p1.x - p2.x) + (p1.y - p2.y) * (p1.y - p2.y));
            else
                return (p1.x - p2.x) * (p1.x - p2.x) + (p1.y - p2.y) * (p1.y - p2.y);
        }

        // проверка цвета пикслей на близость цвета
        bool ChekColorOfPixel(Color _color)
        {
            // Only visible pixels within 0.2 of white per channel count, so black painted pixels
            // are never counted twice.
            if (_color.a > 0 && Mathf.Abs(_color.r - color.r) <= 0.2f && Mathf.Abs(_color.g - color.g) <= 0.2f && Mathf.Abs(_color.b - color.b) <= 0.2f)
                return true;

            return false;
        }

        /// <summary>
        /// Reports whether any still-white pixel lies in the square around x, y; the first one
        /// found is written to m_Nearest1.
        /// </summary>
        bool ChekColorOfGroupPixels()
        {
            startX = x - value;
            startY = y - value;
            finishX = x + value;
            finishY = y + value;

            // тут заполняем дефекты - степень приближения и удаления - повторения кода оригинала
            if (startX < 0) startX = 0;
            if (startY < 0) startY = 0;
            // The loops use an exclusive bound, so the clamp is to the texture's size.
            if (finishX > texture.width) finishX = texture.width;
            if (finishY > texture.height) finishY = texture.height;

            // тут заполняем основной объект (по дуге часовой стрелки)
            Color originalColor;
            for (int i = startX; i < finishX; i++)
            {
                for (int j = startY; j < finishY; j++)
                {
                    originalColor = texture.GetPixel(i, j);   // получаем цвет текстуры в пикселе с координатами i, j
                    if (Mathf.Abs(originalColor.r - color.r) <= 0.2f && Mathf.Abs(originalColor.g - color.g) <= 0.2f && Mathf.Abs(originalColor.b - color.b) <= 0.2f)
                    {
                        m_Nearest1.x = i;
                        m_Nearest1.y = j;
                        return true;
                    }
                }
            }
            return false;
        }

        void StopSoundGrinder()
        {
        }

        void OnMouseDrag()
        {
            if (isActive)
            {
                mouseClickPositon = Camera.main.ScreenToWorldPoint(Input.mousePosition);       // mouse position in world space      
                x = Mathf.RoundToInt(texture.width / (right - left) * (mouseClickPositon.x - left)) - 1; // получаем х по цвету пикселей шаблона 
                y = Mathf.RoundToInt(texture.height / (top - bot) * (mouseClickPositon.y - bot)) - 1;   // получаем y по цвету пикселей шаблона 

                if (x < 0) x = 0;  // проверка на попадения как минимум граничных пикселей в очищаемую область
                if (y < 0) y = 0;  // проверка на попадения как минимум граничных пикселей в очищаемую область
                if (x >= texture.width) x = texture.width - 1; // проверка на попадения как минимум граничных пикселей в очищаемую область
                if (y >= texture.height) y = texture.height - 1;

                m_Nearest1.x = x;
                m_Nearest1.y = y;

                RotateGrinder();
            }
        }

        // тут идет добавление поворота болгарки вдоль пиксельной кривой
        void RotateGrinder()
        {
            // уравнение точки наклона 
            int index1 = FindNearestPoint(m_Nearest1);
            // Picks the neighbour of the nearest control point on the side closer to the finger,
            // giving a short segment of the outline.
            int index2 = FindSecondPoint(index1, m_Nearest1);
            m_Nearest1.x = m_ControlPointList[index1].x;
            m_Nearest1.y = m_ControlPointList[index1].y;
            m_Nearest2.x = m_ControlPointList[index2].x;
            m_Nearest2.y = m_ControlPointList[index2].y;

            float k1 = 1f / (m_Nearest2.x - m_Nearest1.x);
            float k2 = -1f / ((m_Nearest2.y - m_Nearest1.y) == 0 ? -0.00001f : (m_Nearest2.y - m_Nearest1.y));
            float b = 1f * m_Nearest1.y / (m_Nearest2.y - m_Nearest1.y) - 1f * m_Nearest1.x / (m_Nearest2.x - m_Nearest1.x);

            // уравнение прямой проходящей через точку м2 и обьекта по которому можно ее получать 
            float k3 = -k1 / k2;

            // Angle of the segment against the vertical, in radians then degrees; Calculate then
            // picks its sign and quadrant.
            alfa = Mathf.Acos(1f * Mathf.Abs(m_Nearest2.y - m_Nearest1.y) / Distance(m_Nearest1, m_Nearest2));
            alfa = alfa * 180f / Mathf.PI;

            alfa = Calculate();

            GrinderAnimation.transform.parent.DORotate(new Vector3(0, 0, alfa), 0.5f);
            // The sparks and working animation start only once, when leaving the idle state.
            if (GrinderAnimation.state.GetCurrent(0).animation.name != "Idle2")
            {
                GrinderAnimation.state.SetAnimation(0, "Idle2", true);
                m_Spark.SetActive(true);
            }

            // ограничение перемещения по строке - уравнение прямой по двум точкам
            Vector2 f = new Vector2((right - left) / texture.width * m_Nearest1.x + left, (top - bot) / texture.height * m_Nearest1.y + bot);
            Vector2 q = new Vector2((right - left) / texture.width * m_Nearest2.x + left, (top - bot) / texture.height * m_Nearest2.y + bot);
            Vector2 result = new Vector2();

            // Vertical and horizontal segments are handled apart, as the general case divides by
            // these differences.
            if (q.x - f.x == 0)
            {
                result.x = f.x;
                result.y = mouseClickPositon.y;
            }
            else if (q.y - f.y == 0)
            {
                result.y = f.y;
                result.x = mouseClickPositon.x;
            }
            else
            {
                k1 = 1f / (q.y - f.y);
                k2 = 1f / (q.x - f.x);
                b = 1f * f.y / (q.y - f.y) - 1f * f.x / (q.x - f.x);

                // уравнение прямой проходящей через точку м2 и обьекта по которому можно ее получать 
                k3 = k2 / k1;
                b = b / k1;

                // определение координат перепендикуляра от центра болгарки до кривой
                result.x = (mouseClickPositon.y + mouseClickPositon.x / k3 - b) / (k3 + 1 / k3);
                result.y = k3 * result.x + b;
            }

            // тут делаем логичекое выставление значений болгарки за пределы (логичное продолжение действия болгарки)
            if (result.x < Mathf.Min(f.x, q.x))
                result.x = Mathf.Min(f.x, q.x);
            else if (result.x > Mathf.Max(f.x, q.x))
                result.x = Mathf.Max(f.x, q.x);

            if (result.y < Mathf.Min(f.y, q.y))
                result.y = Mathf.Min(f.y, q.y);
            else if (result.y > Mathf.Max(f.y, q.y))
                result.y = Mathf.Max(f.y, q.y);


            m_Grinder.transform.DOMove(result, 0.3f);
            // Painting follows the clamped grinder position, not the finger.
            x = Mathf.RoundToInt(texture.width / (right - left) * (result.x - left)) - 1; // получаем х по цвету пикселей шаблона 
            y = Mathf.RoundToInt(texture.height / (top - bot) * (result.y - bot)) - 1;   // получаем y по цвету пикселей шаблона 

            if (x < 0) x = 0;  // проверка на попадения как минимум граничных пикселей в очищаемую область
            if (y < 0) y = 0;  // проверка на попадения как минимум граничных пикселей в очищаемую область
            if (x >= texture.width) x = texture.width - 1; // проверка на попадения как минимум граничных пикселей в очищаемую область
            if (y >= texture.height) y = texture.height - 1;

            // Painting happens only when at least one white pixel remains in the square.
            if (ChekColorOfGroupPixels())
            {
                ChangeGroupPixels();
                texture.Apply();
            }
        }

        // уточненич угла нажлона перемещения в обратную сторону 
        float Calculate()
        {
            // Pixel segment between the two nearest control points; its midpoint is taken as the
            // centre of the grinder.
            Vector2 step = new Vector2((1f * (m_Nearest2.x - m_Nearest1.x)), 1f * (m_Nearest2.y - m_Nearest1.y));
            Vector2 middleOfGrinder = new Vector2(m_Nearest1.x + step.x / 2, m_Nearest1.y + step.y / 2);
            step = step.normalized;

            // The two normals of the segment, pointing to either side of the outline.
            Vector2 vector1 = new Vector2(-step.y, step.x);
            Vector2 vector2 = new Vector2(step.y, -step.x);

            Point point = new Point(0, 0);
            int first = 0, second = 0;
            // Samples 29 points every 3 pixels on each side, up to 87 pixels away, counting
            // visible outline pixels.
            for (int i = 1; i < 30; i++)
            {
                point.x = Mathf.RoundToInt(middleOfGrinder.x + vector1.x * i * 3f);
                point.y = Mathf.RoundToInt(middleOfGrinder.y + vector1.y * i * 3f);

                if (point.x >= 0 && point.x < size.x && point.y >= 0 && point.y < size.y)  // проверка на выход за пределы изображения
                {
                    if (m_ExampleTexture.GetPixel(point.x, point.y).a > 0)
                    {
                        first++;
                    }
                }
            }

            for (int i = 1; i < 30; i++)
            {
                point.x = Mathf.RoundToInt(middleOfGrinder.x + vector2.x * i * 3f);
                point.y = Mathf.RoundToInt(middleOfGrinder.y + vector2.y * i * 3f);

                if (point.x >= 0 && point.x < size.x && point.y >= 0 && point.y < size.y)  // проверка на выход за пределы изображения
                {
                    if (m_ExampleTexture.GetPixel(point.x, point.y).a > 0)
                    {
                        second++;
                    }
                }
            }

            // Turns the grinder toward the side with more outline pixels, using that normal's
            // quadrant to choose the sign.
            if (first > second)
            {
                if (vector1.x > 0)
                {
                    if (vector1.y > 0)
                        alfa = alfa;
                    else
                        alfa = -alfa;
                }
                else
                {
                    if (vector1.y > 0)
                        alfa = -180 - alfa;
                    else
                        alfa = -180 + alfa;
                }
            }
            else
            {
                if (vector2.x > 0)
                {
                    if (vector2.y > 0)
                        alfa = alfa;
                    else
                        alfa = -alfa;
                }
                else
                {
                    if (vector2.y > 0)
                        alfa = -180 - alfa;
                    else
                        alfa = -180 + alfa;
                }
            }

            return alfa;
        }

        // нахождение индекса ближайшей контрольной точки и присваивания значения ее и двух следующих для отрисовки перемещения болгарки 
        int FindNearestPoint(Point point)
        {
            float min = float.MaxValue;
            int _index = 0;
            float distance;

            for (int i = 0; i < m_ControlPointList.Count; i++)
            {
                distance = Distance(point, m_ControlPointList[i], true);  // находим минимальное расстояние 
                if (distance < min)
                {
                    min = distance;
                    _index = i;
                }
            }
            return _index;
        }

        // тут идет назначение точек по индексу ближайшего на кривой
        void FindResultPoint(int _index)
        {
            // исходя из того какой индекс мы получаем ближайший перепендикуляр вдоль кривой 
            // нужно определить или идем вдоль кривой назад или же вперед
            if (_index == 0)
            {
                m_Nearest1.x = m_ControlPointList[1].x;
                m_Nearest1.y = m_ControlPointList[1].y;

                m_Nearest2.x = m_ControlPointList[m_ControlPointList.Count - 1].x;
                m_Nearest2.y = m_ControlPointList[m_ControlPointList.Count - 1].y;
            }
            else if (_index == m_ControlPointList.Count - 1)
            {
                m_Nearest1.x = m_ControlPointList[0].x;
                m_Nearest1.y = m_ControlPointList[0].y;

                m_Nearest2.x = m_ControlPointList[m_ControlPointList.Count - 2].x;
                m_Nearest2.y = m_ControlPointList[m_ControlPointList.Count - 2].y;
            }
            else
            {
                m_Nearest1.x = m_ControlPointList[_index - 1].x;
                m_Nearest1.y = m_ControlPointList[_index - 1].y;

                m_Nearest2.x = m_ControlPointList[_index + 1].x;
                m_Nearest2.y = m_ControlPointList[_index + 1].y;
            }
        }

        /// <summary>
        /// Among the neighbours of _index, returns the one closer to point; the list is treated as
        /// closed, so 0 and the last index are neighbours.
        /// </summary>
        int FindSecondPoint(int _index, Point point)
        {
            float distance1 = float.MaxValue, distance2 = float.MaxValue;

            if (_index == 0)
            {
                distance1 = Distance(point, m_ControlPointList[1], true);
                distance2 = Distance(point, m_ControlPointList[m_ControlPointList.Count - 1], true);
                if (distance1 < distance2)
                    return 1;
                return m_ControlPointList.Count - 1;
            }
            else if (_index == m_ControlPointList.Count - 1)
            {
                distance1 = Distance(point, m_ControlPointList[0], true);
                distance2 = Distance(point, m_ControlPointList[m_ControlPointList.Count - 2], true);
                if (distance1 < distance2)
                    return 0;
                return m_ControlPointList.Count - 2;
            }
            else
            {
                distance1 = Distance(point, m_ControlPointList[_index - 1], true);
                distance2 = Distance(point, m_ControlPointList[_index + 1], true);
                if (distance1 < distance2)
                    return _index - 1;
                return _index + 1;
            }
        }

        // группторование пикселей
        void ChangeGroupPixels()
        {
            // Same clamped square as ChekColorOfGroupPixels, so painting covers the area that was
            // checked.
            startX = x - value;
            startY = y - value;
            finishX = x + value;
            finishY = y + value;

            // тут заполняем дефекты - степень приближения и удаления - повторения кода оригинала
            if (startX < 0) startX = 0;
            if (startY < 0) startY = 0;
            if (finishX > texture.width) finishX = texture.width;
            if (finishY > texture.height) finishY = texture.height;

            // тут заполняем основной объект (по дуге часовой стрелки)
            for (int i = startX; i < finishX; i++)
            {
                for (int j = startY; j < finishY; j++)
                {
                    if (ChekColorOfPixel(texture.GetPixel(i, j)))// если пиксели цветовой темы проводим идентификацию
                    {
                        // Black moves the pixel out of the white tolerance, so each pixel adds to
                        // the count only once.
                        texture.SetPixel(i, j, Color.black);

                        currentResultPixels++;
                    }
                }
            }
        }
    }
}
