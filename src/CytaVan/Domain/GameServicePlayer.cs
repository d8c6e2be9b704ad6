using System.IO;
using UnityEngine;

namespace CytaVan.Domain
{
    /// <summary>
    /// A player of the game service; the profile photo is kept as a PNG file at ProfilePhotoPath.
    /// </summary>
    public class GameServicePlayer
    {
        public string PlayerId { get; set; }

        public string Alias { get; set; }

        public string DisplayName { get; set; }

        public string ProfilePhotoPath { get; set; }

        public Texture2D ProfilePhoto { get; private set; }

        public void SavePhoto(Texture2D photo)
        {
            File.WriteAllBytes(ProfilePhotoPath, photo.EncodeToPNG());
        }

        /// <summary>
        /// Reads the saved photo, if there is one; ProfilePhoto stays null otherwise.
        /// </summary>
        public void LoadPhoto()
        {
            if (string.IsNullOrEmpty(ProfilePhotoPath) || !File.Exists(ProfilePhotoPath))
            {
                return;
            }
            Texture2D photo = new Texture2D(2, 2);
            photo.LoadImage(File.ReadAllBytes(ProfilePhotoPath));
            ProfilePhoto = photo;
        }
    }
}
