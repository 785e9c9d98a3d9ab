using System;

namespace Component.DigitalAssistant.Wrapper.Model
{
    public class DialogGraphRequestModel
    {
        private string _eTag = string.Empty;

        public string Etag
        {
            get => _eTag;
            set => _eTag = value ?? string.Empty;
        }
        
        private string _rightHiTypeUri = string.Empty;

        public string RightHiTypeUri
        {
            get => _rightHiTypeUri;
            set => _rightHiTypeUri = value ?? string.Empty;
        }
        
        private string _leftHiTypeUri = string.Empty;

        public string LeftHiTypeUri
        {
            get => _leftHiTypeUri;
            set => _leftHiTypeUri = value ?? string.Empty;
        }
        
        private string _language = string.Empty;
        public string Language
        {
            get => _language;
            set => _language = value ?? string.Empty;
        }

        /// <summary>
        /// Only null is replaced; an empty string passed in stays empty.
        /// </summary>
        private string _appVersion = new Version("0.0.0").ToString();
        public string AppVersion
        {
            get => _appVersion;
            set => _appVersion =value ?? new Version("0.0.0").ToString();
        }

        private string _haFirmwareVersion = new Version("0.0.0.0").ToString();
        public string HAFirmwareVersion
        {
            get => _haFirmwareVersion;
            set => _haFirmwareVersion = value ?? new Version("0.0.0.0").ToString();
        }

        /// <summary>
        /// True only when both type URIs are empty. Left "" with right "x" gives false, because one
        /// side is enough.
        /// </summary>
        public bool IsHiDataUnAvailable()
        {
            return string.IsNullOrEmpty(_leftHiTypeUri) && string.IsNullOrEmpty(_rightHiTypeUri);
        }
    }
}
