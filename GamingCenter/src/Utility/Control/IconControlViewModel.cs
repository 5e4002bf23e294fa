/*
 * View model for one file icon entry: it takes a file path and shows the file name without its
 * extension. The icon is loaded on a worker task, so construction does not wait for it. When the
 * image arrives, ImgSrc raises PropertyChanged so the bound view picks it up.
 */
using System.ComponentModel;
using System.IO;
using System.Threading.Tasks;
using System.Windows.Media;
using GamingCenter.Helper;

namespace GamingCenter.Utility.Control
{
    class IconControlViewModel : INotifyPropertyChanged
    {
        private string filePath;
        private string displayStr = string.Empty;
        private ImageSource imgSrc;

        #region Binding
        public string FilePath
        {
            get { return filePath; }
            // Setting this raises no notification and does not reload the icon.
            set { filePath = value; }
        }
        public string DisplayStr
        {
            get { return displayStr; }
            set
            {
                displayStr = value;
                OnPropertyChanged("DisplayStr");
            }
        }
        public ImageSource ImgSrc
        {
            get { return imgSrc; }
            set
            {
                imgSrc = value;
                OnPropertyChanged("ImgSrc");
            }
        }
        #endregion

        #region private
        public IconControlViewModel(string path) 
        {
            filePath = path;
            // Set through the field in the constructor, before any listener can subscribe.
            displayStr = System.IO.Path.GetFileNameWithoutExtension(path);
            LoadImageIconAsync();
        }

        private void LoadImageIconAsync()
        {
            Task.Factory.StartNew(() => 
            {
                ImageSource imgSrc = ImageProvider.GetImage(FilePath);
                // Frozen so an image created on the worker thread can be used on the UI thread.
                imgSrc.Freeze();
                ImgSrc = imgSrc;
            });
        }
        #endregion
        
        #region implement INotifyPropertyChanged
        public event PropertyChangedEventHandler PropertyChanged;
        private void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
        #endregion
    }
}
