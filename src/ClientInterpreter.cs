/*
 * Parses a server reply that must be a JSON object with string fields d1 and d2. Only when both
 * fields are present does it base64-decode d1 and pass it, with d2 and the caller's private key,
 * to Base64Plus.FromBase64Encrypted, which fills DecryptedBytesArray. The constructor runs
 * validation first, and d1 and d2 read the parsed dictionary only when IsValid is true.
 * ContainsError then reads that filled byte buffer as an ErrorReturn.
 */
namespace GalriVo.Inverse
{
    using Newtonsoft.Json;
    using GalriVo.Utility;
    using System;
    using System.Collections.Generic;

    public class ClientInterpreter
    {
        // replied json data

        string m_RepliedText;

        byte[] m_DecryptedBytesArray;
        
        /// <summary>
        /// Null when the reply did not parse as a flat string-to-string JSON object, so it is only
        /// read through d1 and d2 after IsValid is checked.
        /// </summary>
        Dictionary<string, string> m_JsonData;

        bool m_IsValid;

        #region Interface

        public ClientInterpreter(string repliedText, byte[] privateKey)
        {
            m_RepliedText = repliedText;
            ValidateData();

            if (m_IsValid == true)
            {
                // A d1 that is not valid base64 makes Convert.FromBase64String throw
                // FormatException, which is not caught here and leaves the constructor; when the
                // reply is invalid this block is skipped and m_DecryptedBytesArray stays null.
                byte[] serverDataArray = Convert.FromBase64String(d1);
                Base64Plus.FromBase64Encrypted(
                    d2
                    , privateKey
                    , serverDataArray
                    , out m_DecryptedBytesArray);
            }
        }

        #endregion

        #region Properties

        public bool IsValid
        {
            get
            {
                return m_IsValid;
            }
        }

        public string d1
        {
            get
            {
                // The indexer cannot miss a key here, since ValidateData sets m_IsValid only when
                // both d1 and d2 are keys of the dictionary.
                if (IsValid == true)
                {
                    return m_JsonData["d1"];
                }

                return string.Empty;
            }
        }

        public string d2
        {
            get
            {
                if (IsValid == true)
                {
                    return m_JsonData["d2"];
                }

                return string.Empty;
            }
        }

        public byte[] DecryptedBytesArray
        {
            get
            {
                return m_DecryptedBytesArray;
            }
        }

        #endregion
        
        /// <summary>
        /// Returns true whenever Serializer yields a non-null ErrorReturn from the decrypted bytes;
        /// a null result or any thrown exception gives false, with id 0 and an empty message.
        /// </summary>
        public bool ContainsError(out int id, out string message)
        {
            id = 0;
            message = string.Empty;

            try
            {
                ErrorReturn errorReturn = Serializer.Deserialize<ErrorReturn>(m_DecryptedBytesArray);
                if (errorReturn != null)
                {
                    id = errorReturn.ErrorID;
                    message = errorReturn.ErrorMsg;
                    return true;
                }
            }
            catch (Exception)
            { }

            return false;
        }

        //
        // Data validation
        //
        // checks whether the data sent from server is a JSON object holding both d1 and d2

        void ValidateData()
        {
            try
            {
                // This json will deserialize only if the data is in the format of {"d1":"xxxx", "d2":"xxxx"} schema
                m_JsonData = JsonConvert.DeserializeObject<Dictionary<string, string>>(m_RepliedText);

                if (m_JsonData != null)
                {
                    // Example: {"d1":"a","d2":"b"} gives true and {"d1":"a"} gives false, while
                    // extra keys do not matter; the JSON text null deserializes to a null
                    // dictionary and takes the else branch.
                    m_IsValid = (m_JsonData.ContainsKey("d1") && m_JsonData.ContainsKey("d2"));
                }
                else
                {
                    m_IsValid = false;
                }
            }
            catch (JsonReaderException)
            {
                // Only reader errors are caught here, so other exceptions from JsonConvert pass
                // out of the constructor.
                m_IsValid = false;
            }
            
        }
    }
}
