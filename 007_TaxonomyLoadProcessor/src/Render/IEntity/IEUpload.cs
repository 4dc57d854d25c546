/*
 * Holds the string fields for one upload (file name, zip, instance and object file paths, user,
 * result and upload id), with no behavior of its own.
 */
namespace TaxonomyLoaderProcessor.Render.IEntity
{
    public class IEUpload
    {

        public string FileName { get; set; }

        public string ZipFilePath { get; set; }

        public string InstanceFilePath { get; set; }

        public string ObjFilePath { get; set; }

        public string UserId { get; set; }

        public string Result { get; set; }

        public string UploadId { get; set; }
    }
}
