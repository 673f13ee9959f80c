/*
 * Keeps the progress text in a single file under Unity's persistent data path and pairs it with a
 * pass-through encryption provider.
 */
using System.IO;
using UnityEngine;

namespace QUAREDEX.GoldRush
{
    public class LocalDataStoreProvider : AbstractDataStoreProvider
    {
        private const string DATA_SAVE_NAME = "README.MD";
        public LocalDataStoreProvider() : base(new HashHexEncryptionProvider())
        {
        }


        protected override string GetDataFromStore()
        {
            string filePath = Path.Combine(Application.persistentDataPath, DATA_SAVE_NAME);
            // A missing file returns an empty string, which makes Load fall back to a new
            // GameProgress.
            if (File.Exists(filePath))
                return File.ReadAllText(filePath);
            else
                return string.Empty;
        }

        protected override void SetDataToStore(string dataString)
        {
            File.WriteAllText(Path.Combine(Application.persistentDataPath, DATA_SAVE_NAME), dataString);
        }
    }
}
