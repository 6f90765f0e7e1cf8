// Stands in for the client's image control: keeps its archive and index; the blank archives give no size of their own.
using Client.Envir;
using Library;
using UnityEngine;

namespace Client.Controls
{
    public class DXImageControl : DXControl
    {
        private LibraryFile libraryFile;
        private int index;
        public bool FixedSize, UseOffSet;
        public MirLibrary Library;

        public LibraryFile LibraryFile
        {
            get => libraryFile;
            set
            {
                libraryFile = value;
                CEnvir.LibraryList.TryGetValue(value, out Library);
                UpdateImageSize();
            }
        }

        public int Index
        {
            get => index;
            set
            {
                index = value;
                UpdateImageSize();
            }
        }

        private void UpdateImageSize()
        {
            if (FixedSize || Library == null) return;
            Vector2Int size = Library.GetSize(index);
            if (size != Vector2Int.zero) Size = size;
        }
    }
}
