/*
 * Loads and saves GameProgress as JSON through an injected encryption provider, and leaves to
 * subclasses where the text is kept.
 */
using UnityEngine;

namespace QUAREDEX.GoldRush
{
    public abstract class AbstractDataStoreProvider
    {
        private AbstractDataEncryptionProvider _encrypter;
        
        protected abstract string GetDataFromStore();
        protected abstract void SetDataToStore(string data);

        protected AbstractDataStoreProvider(AbstractDataEncryptionProvider encrypter)
        {
            _encrypter = encrypter;
        }

        public GameProgress Load()
        {
			string dataString = GetDataFromStore();
			// A missing or empty stored string skips decryption and yields a fresh default
			// GameProgress.
			if(!string.IsNullOrEmpty(dataString))
			{
				dataString = _encrypter.Decrypt(dataString); 
                return JsonUtility.FromJson<GameProgress>(dataString);
            }

			return new GameProgress();
        }

        public void Save(GameProgress progress)
        {
			// The pretty-printed JSON is encrypted before it is stored, so Load must decrypt
			// before it parses.
			string json = JsonUtility.ToJson(progress, true);
			json = _encrypter.Encrypt(json);            
			SetDataToStore(json);
        }
    }
}
