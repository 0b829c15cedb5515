/*
 * Lets the player paint over a sprite and reports when enough of it is covered. Start copies the
 * sprite's texture into an editable one, counts its non-transparent pixels and works out the
 * sprite's world bounds. ChangeTexture then maps each world position into pixel coordinates and
 * paints a circle of _radius pixels there. Once painted pixels exceed _percent of the counted
 * ones, the sprite fades out and the finishPaint event fires, after which further painting calls
 * return at once.
 */
using UnityEngine;
using LevelParting;
using DG.Tweening;

public class PaintingTexture : MonoBehaviour
{
    public static event LevelParting.Callback finishPaint;

    [SerializeField] private int _radius;
    [SerializeField] private Color _paintColor;
    [SerializeField] [Range(0.01f, 1)] private float _percent;
    [SerializeField] [Range(0.1f, 3)] private float _timeFade;

    private bool _finishPaint;

    private SpriteRenderer _spriteRenderer;

    private Texture2D _texture;

    private Vector2 _mouseClickPosition;

    private Vector2 _size;

    private float _width, _height;
    private float _left, _right, _top, _bottom;
    private int _x, _y;
    private int _startX, _startY, _finishX, _finishY;

    private int _currentResultPixels;
    private int _countResultPixels;

    void Start()
    {
        _spriteRenderer = GetComponent<SpriteRenderer>();
        // SpriteSize must run after CreateNewTexture, since it reads the replacement sprite with
        // its centred pivot.
        CreateNewTexture();
        SpriteSize();
    }

    private void CreateNewTexture()
    {
        Texture2D texture = _spriteRenderer.sprite.texture;

        _texture = new Texture2D(texture.width, texture.height);
        _texture.SetPixels(texture.GetPixels());
        _size = new Vector2(texture.width, texture.height);

        // A pivot of (0.5, 0.5) centres the sprite, which SpriteSize relies on for symmetric
        // bounds.
        _spriteRenderer.sprite = Sprite.Create(_texture, new Rect(Vector2.zero, new Vector2(_size.x, _size.y)), new Vector2(0.5f, 0.5f));

        _countResultPixels = 0;

        for (int x = 0; x < texture.width; x++)
        {
            for (int y = 0; y < texture.height; y++)
            {
                Color chekcColor = _texture.GetPixel(x, y);

                // Only pixels with alpha above zero count toward the total that the _percent
                // threshold is measured against.
                if (chekcColor.a > 0)
                {
                    _countResultPixels++;
                }
            }
        }

        _texture.Apply();
    }

    private void SpriteSize()
    {
        Sprite sprite = _spriteRenderer.sprite;

        // With a centred pivot, pivot.x is half the width in pixels. A 200-pixel-wide sprite at
        // 100 pixels per unit, scale 1 and centred at x 0 spans -1 to 1.
        _left = transform.position.x - sprite.pivot.x / sprite.pixelsPerUnit * transform.lossyScale.x;
        _right = transform.position.x + sprite.pivot.x / sprite.pixelsPerUnit * transform.lossyScale.x;
        _top = transform.position.y + sprite.pivot.y / sprite.pixelsPerUnit * transform.lossyScale.y;
        _bottom = transform.position.y - sprite.pivot.y / sprite.pixelsPerUnit * transform.lossyScale.y;
    }

    private bool ChekColorOfGroupPixels()
    {
        _startX = _x - _radius;
        _startY = _y - _radius;
        _finishX = _x + _radius;
        _finishY = _y + _radius;

        if (_startX < 0) { _startX = 0; }
        if (_startY < 0) { _startY = 0; }
        // Upper bounds are exclusive because the loops use <, so clamping to width keeps indices
        // within 0 to width-1.
        if (_finishX > _texture.width) { _finishX = _texture.width; }
        if (_finishY > _texture.height) { _finishY = _texture.height; }

        for (int posX = _startX; posX < _finishX; posX++)
        {
            for (int posY = _startY; posY < _finishY; posY++)
            {
                var pixel = _texture.GetPixel(posX, posY);

                if (pixel.a > 0)
                {
                    return true;
                }
            }
        }

        return false;
    }

    private void ChangeGroupPixels()
    {
        float X = _radius * 1f;
        float Y = _radius * 1f;

        for (int posX = _startX; posX < _finishX; posX++)
        {
            for (int posY = _startY; posY < _finishY; posY++)
            {
                // This ellipse test uses _radius for both axes, so it is a circle. With radius 10,
                // offset (6, 8) gives 0.36 + 0.64 = 1 and is painted, while offset (8, 8) gives
                // 1.28 and is skipped.
                if (((float)(posX - _x) * (posX - _x) / (X * X)) + ((float)(posY - _y) * (posY - _y) / (Y * Y)) <= 1)
                {
                    // Pixels that are already painted or transparent are not counted again.
                    if (ChekColorOfPixel(_texture.GetPixel(posX, posY)))
                    {
                        _texture.SetPixel(posX, posY, _paintColor);
                        _currentResultPixels++;

                        // With 10000 counted pixels and _percent 0.8, the level finishes on the
                        // 8001st painted pixel. Returning early leaves the rest of the circle
                        // unpainted.
                        if (_currentResultPixels > _countResultPixels * _percent)
                        {
                            HideTexture();
                            _finishPaint = true;
                            return;
                        }
                    }
                }
            }
        }
    }

    private bool ChekColorOfPixel(Color color)
    {
        return _paintColor != color && color.a > 0;
    }

    public void ChangeTexture(Vector3 drawPosition)
    {
        if (_finishPaint) { return; }

        _mouseClickPosition = drawPosition;

        // Scales the offset from the left edge by pixels per world unit. With width 200 and bounds
        // -1 to 1, x 0 gives round(100) - 1 = 99.
        _x = Mathf.RoundToInt((_texture.width / (_right - _left)) * (drawPosition.x - _left)) - 1;
        _y = Mathf.RoundToInt((_texture.height / (_top - _bottom)) * (drawPosition.y - _bottom)) - 1;

        // Points up to half the radius past the left or bottom edge are still accepted, since the
        // brush circle reaches into the texture. Points above the width or height are rejected.
        if (_x < -(_radius / 2)) { return; }
        if (_y < -(_radius / 2)) { return; }
        if (_x > _texture.width) { return; }
        if (_y > _texture.height) { return; }

        // Nothing is painted or uploaded unless the square around the point holds a visible pixel.
        // Apply then sends the changed pixels to the GPU.
        if (ChekColorOfGroupPixels())
        {
            ChangeGroupPixels();
            _texture.Apply();
        }
    }

    private void HideTexture()
    {
        // A non-positive fade time falls back to 0.5 seconds.
        if (_timeFade <= 0) { _timeFade = 0.5f; }

        // finishPaint is raised only after the fade completes.
        _spriteRenderer.DOFade(0, _timeFade).OnComplete(() =>
        {
            if (finishPaint != null) { finishPaint(); }
        });
    }
}
