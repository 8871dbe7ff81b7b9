using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Linq;
using System.Linq;

namespace _obreto.Helpers
{
    public class XDocumentHelper
    {
        public static bool JoinDocuments(List<string> documentsPath, string fileDestinationPath, Action<string> reportProgress, System.Threading.CancellationToken token, int filesToExport)
        {
            try
            {
                XDocument xDocument = null;
                int filesExported = 0;

                foreach (var documentPath in documentsPath)
                {
                    if (File.Exists(documentPath))
                    {
                        // An async process is canceled
                        if (token.IsCancellationRequested)
                        {
                            return false;
                        }

                        var current = XDocument.Load(documentPath);

                        if (xDocument == null)
                        {
                            xDocument = new XDocument(
                                  new XElement("Messages",
                                      new XElement(current.Root.Element("Message"))));
                        }
                        else
                        {
                            xDocument.Document.Root.Add(new XElement(current.Root.Element("Message")));
                        }

                        if (reportProgress != null)
                        {
                            reportProgress(documentPath);
                        }

                        filesExported++;

                        if (filesToExport > 0 && filesExported == filesToExport)
                        {
                            break;
                        }
                    }
                }

                if (xDocument != null)
                {
                    if (token.IsCancellationRequested && documentsPath.Count() != filesExported)
                    {
                        return false;
                    }

                    xDocument.Save(fileDestinationPath);
                    return true;
                }

                return false;
            }
            catch (Exception)
            {
                throw;
            }
        }
    }
}
