using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Скрипт пиктограмму, содержит информацию о правильных позициях
/// </summary>
public class PipingInfo : MonoBehaviour
{
    /// <summary>
    /// Находится ли пиктограмма в правильной позиции
    /// </summary>
    [SerializeField]
    private bool rightPosition;
    /// <summary>
    /// Written by PipingController on every turn and read by PipingManager to detect the end of the
    /// level.
    /// </summary>
    public bool RightPosition
    {
        get { return rightPosition; }
        set { rightPosition = value; }
    }

    /// <summary>
    /// Тип пиктограммы
    /// </summary>
    [SerializeField]
    private PipingType type;
    public PipingType Type
    {
        get { return type; }
    }

    /// <summary>
    /// Компонент рендера
    /// </summary>
    private SpriteRenderer ren;
    public SpriteRenderer Ren
    {
        get { return ren; }
        set { ren = value; }
    }

    /// <summary>
    /// Лист вариантов правильных позиций пиктограммы
    /// </summary>
    public List<Quaternion> rightPositionList;

    // Start is called before the first frame update
    void Start()
    {
        ren = GetComponent<SpriteRenderer>();
        rightPositionList = new List<Quaternion>();
        // Start and end pieces never rotate into place, so they count as correct from the start.
        if (type == PipingType.start_end)
            rightPosition = true;
        else
        {
            // A rest angle of 0 is stored both as 0 and as 360, so a piece turned back to that
            // angle is accepted either way.
            if ((transform.localRotation == Quaternion.Euler(0, 0, 360) || transform.localRotation == Quaternion.Euler(0, 0, 0)))
            {
                rightPositionList.Add(Quaternion.Euler(new Vector3(0, 0, 360)));
                rightPositionList.Add(Quaternion.Euler(new Vector3(0, 0, 0)));
            }
            else
                rightPositionList.Add(transform.localRotation);
            // A triangle looks the same after half a turn, so the rotation 180 degrees away also
            // counts as correct; it is kept within the 90 to 360 degrees that taps turn to.
            if (type == PipingType.triangle)
            {
                var newValue = transform.localRotation.eulerAngles;
                newValue = new Vector3(newValue.x, newValue.y, Mathf.RoundToInt(newValue.z) > 180 ? newValue.z - 180 : newValue.z + 180);
                rightPositionList.Add(Quaternion.Euler(newValue));
            }
            // Runs after the list is filled: the piece is turned 90 degrees away from its rest
            // angle and then checked against every correct rotation.
            ChangeStartRotation();
        }
    }

    /// <summary>
    /// Установить спрайт
    /// </summary>
    public void SetSprite(Sprite sprite)
    {
        ren.sprite = sprite;
    }
    /// <summary>
    /// Метод выставляющий стратовую позицию
    /// </summary>
    private void ChangeStartRotation()
    {
        var newValue = transform.localRotation.eulerAngles;
        newValue = new Vector3(newValue.x, newValue.y, newValue.z + 90);
        transform.localRotation = Quaternion.Euler(newValue);
        rightPosition = false;
        foreach (Quaternion _rightPosition in rightPositionList)
            if (transform.localRotation == _rightPosition)
                rightPosition = true;
    }
}
