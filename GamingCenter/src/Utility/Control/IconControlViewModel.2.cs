/*
 * View model for one utility icon: it shows the file name without its extension and an icon image.
 * The image loads on a background task and is published through ImgSrc with a change notification.
 * Only DisplayStr and ImgSrc notify; FilePath does not.
 */
using GamingCenter.MultiLanguage;
using System.ComponentModel;
using System.IO;
using System.Threading.Tasks;
using System.Windows.Media;

namespace GamingCenter.Utility.Control
{
    class IconControlViewModel : INotifyPropertyChanged
    {
        private string displayStr = string.Empty;
        private string filePath;
        private ImageSource imgSrc;
        
        public string FilePath
        {
            get { return filePath; }
            // No notification is raised, and the icon is not reloaded if the path changes after
            // construction.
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

        public IconControlViewModel(string path)
        {
            // Fields are set directly, so no notification fires; no one can have subscribed yet.
            filePath = path;
            displayStr = System.IO.Path.GetFileNameWithoutExtension(path);
            // Returns at once; ImgSrc stays null until the task finishes.
            LoadImageIconAsync();
        }

        private void LoadImageIconAsync()
        {
            Task.Factory.StartNew(() =>
            {
                ImageSource getImg = ImageProvider.GetImage(FilePath);
                // Freezing lets an image created on a thread-pool thread be used by the UI thread.
                // A null result from GetImage throws inside the task, and ImgSrc is then never
                // set.
                getImg.Freeze();
                ImgSrc = getImg;
            });
        }

        public event PropertyChangedEventHandler PropertyChanged;
        private void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
