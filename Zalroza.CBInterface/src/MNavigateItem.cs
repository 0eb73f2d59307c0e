/*
 * Describes one navigation request: its slot type, whether it uses GET, the URL, the headers, the
 * content type and the POST body. The parameterless constructor leaves every field at its default.
 * The full constructor sets all six fields, defaulting the content type to form-urlencoded and the
 * body to null.
 */
using System;
using System.Collections.Generic;

namespace Zalroza.CBInterface
{
    /// <summary>
    /// Marking the class Serializable lets formatters that require this attribute serialize all six
    /// fields.
    /// </summary>
    [Serializable]
    public class MNavigateItem
    {
        private IList<KeyValuePair<string, string>> _Header;
        private ENavigateType _NaigateType;
        private bool _IsNavigateByGetMethod;
        private string _Url;
        private byte[] _PostData;
        private string _ContentType;

        public MNavigateItem()
        {
        }

        public MNavigateItem(ENavigateType naigateType, bool isNavigateByGetMethod, string url, IList<KeyValuePair<string, string>> headers, string contentType = "application/x-www-form-urlencoded", byte[] postData = null)
        {
            this.NaigateType = naigateType;
            this.IsNavigateByGetMethod = isNavigateByGetMethod;
            this.Url = url;
            this.Header = headers;
            this.ContentType = contentType;
            this.PostData = postData;
        }

        public ENavigateType NaigateType
        {
            get => this._NaigateType;
            set => this._NaigateType = value;
        }

        public bool IsNavigateByGetMethod
        {
            get => this._IsNavigateByGetMethod;
            set => this._IsNavigateByGetMethod = value;
        }

        public string Url
        {
            get => this._Url;
            set => this._Url = value;
        }

        public IList<KeyValuePair<string, string>> Header
        {
            get
            {
                // A null field, whether never set or set to null, is replaced on first read by an
                // empty list that is stored, so this getter never returns null.
                if (this._Header == null)
                    this._Header = new List<KeyValuePair<string, string>>();
                return this._Header;
            }
            set => this._Header = value;
        }

        public byte[] PostData
        {
            get => this._PostData;
            set => this._PostData = value;
        }

        public string ContentType
        {
            get => this._ContentType;
            set => this._ContentType = value;
        }
    }
}
