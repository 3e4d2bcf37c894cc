/*
 * Holds the picked colour and a ten-slot history of colours and positions for the colour page.
 * Each colour is also exposed as a brush and, for the selection, as hex text for binding. Setting
 * SelectedColor announces all three of its forms, and setting HistoryColors announces both the
 * array and its brush form.
 */
namespace FirstFloor.ModernUI.App.Pages
{
    using System;
    using System.Windows;

    using FirstFloor.ModernUI.Presentation;
    using System.Windows.Media;
    using ColorWheel.Core;


    // Controlador
    internal class Colors_Colors_ViewModel : NotifyPropertyChanged
    {

        // Elementos internos
        private Color _selectedColor = Colors.Red;
        /// <summary>
        /// Slot 0 starts red and the others transparent; HistoryColors_brush reads exactly ten
        /// entries, so a shorter array throws IndexOutOfRangeException there.
        /// </summary>
        private Color[] _historyColors = {Colors.Red,Colors.Transparent,
                                          Colors.Transparent,Colors.Transparent,
                                          Colors.Transparent,Colors.Transparent,
                                          Colors.Transparent,Colors.Transparent,
                                          Colors.Transparent,Colors.Transparent};

        public struct color_position
        {
            public int x;
            public int y;
        }

        public color_position[] _historyPos = new color_position[10];

        // Constructor
        public Colors_Colors_ViewModel()
        {
            // Only slot 0, the red entry, gets a position; the other nine stay at (0, 0).
            _historyPos[0].x = 120;
            _historyPos[0].y = 30;
        }
          
        public Brush SelectedColor_brush {
            get { return ColorExt.ToBrush(_selectedColor); }
        }

        public String SelectedColor_text {
            // Color.ToString gives "#AARRGGBB", so Substring(3, 6) drops the alpha: red
            // "#FFFF0000" becomes "#FF0000".
            get { return "#" + _selectedColor.ToString().Substring(3, 6); }
        }

        public Color SelectedColor {
            get { return _selectedColor; }

            set
            {
                // Setting the same colour raises no notice.
                if (_selectedColor != value)
                {
                    _selectedColor = value;
                    OnPropertyChanged("SelectedColor");
                    OnPropertyChanged("SelectedColor_brush");
                    OnPropertyChanged("SelectedColor_text");
                }
            }
        }


        public Color[] HistoryColors
        {
            get { return _historyColors; }

            set
            {
                _historyColors = value;
                    
                OnPropertyChanged("HistoryColors");
                OnPropertyChanged("HistoryColors_brush");
            }
        }

        public color_position[] HistoryPos
        {
            get { return _historyPos; }

            set
            {
                _historyPos = value;
                OnPropertyChanged("HistoryPos");
            }
        }

        public Brush[] HistoryColors_brush
        {
            get
            {
                // A new array of brushes is built on every read from the current history colours.
                Brush[] res = new Brush[10];

                for (int i = 0; i < 10; i++)
                    res[i] = ColorExt.ToBrush(_historyColors[i]);

                return res;
            }

        }
    }
}
