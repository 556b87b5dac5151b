/*
 * Chooses one font set from fonts to fit the current GUI width and applies it to a GUISkin.
 * SetGuiFonts picks the set whose gui_optimal_size_x is the largest not above
 * PlatformUtils.GetGuiMaxSizeX(), falling back to the smallest set. It makes the skin's default
 * font and its custom styles use that set. It then sets button and slider overflow from the set's
 * button_overflow, and scales slider-thumb padding and overflow by the GUI width.
 */
using UnityEngine;
[System.Serializable]
public class FontSet : MonoBehaviour
{
    public FontInfo[] fonts;
    public virtual void SetGuiFonts(GUISkin _skin)
    {
        // Index 0 is read without a check, so fonts needs at least one entry.
        var _cur_font_ix = 0;
        var _opt_font_ix = 0;
        for (_cur_font_ix = 1; _cur_font_ix < fonts.Length; _cur_font_ix++)
        {
            if (fonts[_cur_font_ix].gui_optimal_size_x < fonts[_opt_font_ix].gui_optimal_size_x)
                _opt_font_ix = _cur_font_ix;
        }
        // Keeps the largest size that fits the limit, and the smallest set stays chosen if none
        // fits. For example, sizes 480, 320 and 1024 with a limit of 800: the first loop picks
        // 320, then this loop moves to 480 and rejects 1024.
        for (_cur_font_ix = 0; _cur_font_ix < fonts.Length; _cur_font_ix++)
        {
            if (PlatformUtils.GetGuiMaxSizeX() >= fonts[_cur_font_ix].gui_optimal_size_x && fonts[_cur_font_ix].gui_optimal_size_x > fonts[_opt_font_ix].gui_optimal_size_x)
                _opt_font_ix = _cur_font_ix;
        }
        _skin.font = fonts[_opt_font_ix].font_normal;
        for (_cur_font_ix = 0; _cur_font_ix < fonts.Length; _cur_font_ix++)
        {
            if (_cur_font_ix == _opt_font_ix)
                continue;
            for (var _style_ix = 0; _style_ix < (int)_skin.customStyles.Length; _style_ix++)
            {
                // A style that uses a font from any other set gets the chosen set's font in the
                // same role, and the first matching role wins. Fonts that belong to no set are
                // left alone.
                if (_skin.customStyles[_style_ix].font == fonts[_cur_font_ix].font_normal)
                    _skin.customStyles[_style_ix].font = fonts[_opt_font_ix].font_normal;
                else if (_skin.customStyles[_style_ix].font == fonts[_cur_font_ix].font_small)
                    _skin.customStyles[_style_ix].font = fonts[_opt_font_ix].font_small;
                else if (_skin.customStyles[_style_ix].font == fonts[_cur_font_ix].font_2nd_small)
                    _skin.customStyles[_style_ix].font = fonts[_opt_font_ix].font_2nd_small;
                else if (_skin.customStyles[_style_ix].font == fonts[_cur_font_ix].font_2nd_normal)
                    _skin.customStyles[_style_ix].font = fonts[_opt_font_ix].font_2nd_normal;
            }
        }
        var _button_opt_style = _skin.GetStyle("button");
        var _btn_ovfl = fonts[_opt_font_ix].button_overflow;
        _button_opt_style.overflow.left = (int)_btn_ovfl;
        _button_opt_style.overflow.right = (int)_btn_ovfl;
        _button_opt_style.overflow.top = (int)_btn_ovfl;
        _button_opt_style.overflow.bottom = (int)_btn_ovfl;
        var _slider_style = _skin.GetStyle("horizontalslider");
        _slider_style.overflow.top = (int)(_btn_ovfl * 2);
        _slider_style.overflow.bottom = (int)(_btn_ovfl * 2);
        var _slider_thumb_style = _skin.GetStyle("horizontalsliderthumb");
        // The scale is the GUI width of a 320 by 480 rect divided by 512. For example, a width of
        // 640 gives 1.25, so the 13 pixel padding becomes 16 after truncation.
        var _scale_x = PlatformUtils.GuiRect(0, 0, 320, 480).width / 512.0f;
        _slider_thumb_style.padding.left = (int)(13 * _scale_x);
        _slider_thumb_style.padding.right = (int)(13 * _scale_x);
        _slider_thumb_style.overflow.top = (int)(10 * _scale_x);
        _slider_thumb_style.overflow.bottom = (int)(10 * _scale_x);
        for (var _style_ix = 0; _style_ix < (int)_skin.customStyles.Length; _style_ix++)
        {
            // Custom styles whose name contains "button" (case-sensitive) get the same overflow as
            // the built-in button style.
            if (_skin.customStyles[_style_ix].name.IndexOf("button") != -1)
            {
                _skin.customStyles[_style_ix].overflow.left = (int)_btn_ovfl;
                _skin.customStyles[_style_ix].overflow.right = (int)_btn_ovfl;
                _skin.customStyles[_style_ix].overflow.top = (int)_btn_ovfl;
                _skin.customStyles[_style_ix].overflow.bottom = (int)_btn_ovfl;
            }
        }
    }
}
