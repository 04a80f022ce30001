using System;
using System.Collections.Generic;
using System.Xml;

namespace AuthorisationFailureReport
{
    class ErrorFinder
    {
        public DateTime MinDate;
        public DateTime MaxDate;

        public XmlNamespaceManager Manager;

        public bool IsEmpty()
        {
            return this.Errors.Count == 0;
        }

        // Takes a single file's nodes as its parameter and checks them for errors, adding any errors found to the report
        public void FindErrors(ErrorParameters ErrParams)
        {
            List<Error> FileErrors = new List<Error>(); // Errors in this file

            // Individual node check errors

            AddError(this.GetError_LicenseExceeded(ErrParams), FileErrors);
            AddError(this.GetError_MissingNodesFile(ErrParams), FileErrors);

            // Get dates

            if (FileErrors.Count != 0)
            {
                if (ErrParams.Datetime < this.MinDate || this.first)
                    this.MinDate = ErrParams.Datetime;
                if (ErrParams.Datetime > this.MaxDate || this.first)
                    this.MaxDate = ErrParams.Datetime;
                this.first = false;
            }

            // Append to errors
            this.Errors.AddRange(FileErrors);
        }

        private void AddError(Error error, List<Error> errors)
        {
            if (error != null)
                errors.Add(error);
        }

        // Clears all stored data from the report
        public void Clear()
        {
            this.Types.Clear();
            this.Errors.Clear();
            this.first = true;
        }


        public List<string> Types = new List<string>(); // A list of the unique error types contained in the report

        public List<Error> Errors = new List<Error>(); // A list of all errors in all files in a directory.
        private bool first = true;

        #region Error Classes

        public struct ErrorParameters
        {
            public XmlNamespaceManager Manager;

            public XmlNode Root;
            public DateTime Datetime;
        }

        #endregion Error Classes

        #region Generic Error Getters

        private Error GetError_LicenseExceeded(ErrorParameters ErrParams)
        {
            string ErrorPrefix = "Max licenses reached";

            XmlNodeList ExceedNodes = ErrParams.Root.SelectNodes("//NS:errors/NS:error", ErrParams.Manager); // Select any errors
            foreach (XmlNode ExceedNode in ExceedNodes)
            {
                if (ExceedNode.InnerText.Equals("ConnectLan() The user maximum of the CodeMeter license is reached, Error 212."))
                {
                    if (!this.Types.Contains(ErrorPrefix))
                        this.Types.Add(ErrorPrefix);
                    return new Error { Time = ErrParams.Datetime, Message = ErrorPrefix };
                }
            }

            return null;
        }

        // Private function to detect a missing nodes file error.
        private Error GetError_MissingNodesFile(ErrorParameters ErrParams)
        {
            string ErrorPrefix = "No nodes.4d file found";

            // This node navigates to any errors at any level that mean there won't be a nodes count value
            XmlNodeList NodesNoCount = ErrParams.Root.SelectNodes("//NS:xml12d/NS:license_data/NS:nodes/NS:children/NS:errors/NS:error", ErrParams.Manager);
            foreach (XmlNode Node in NodesNoCount)
            {
                if (Node.InnerText.StartsWith("File ") && Node.InnerText.EndsWith(" does not exist"))
                {
                    if (!this.Types.Contains(ErrorPrefix))
                        this.Types.Add(ErrorPrefix);
                    return new Error { Time = ErrParams.Datetime, Message = ErrorPrefix };
                }
            }

            return null;
        }

        #endregion Generic Error Getters
    }
}
