/*
 * Holds one upload's file name, zip, instance and obj file paths, user id, result and upload id as
 * serializable string properties.
 */
using System;
using System.Data.SqlClient;


namespace TaxonomyLoader.Render.IEntity
{
    [Serializable]
    public class IEUpload
    {
        public String FileName { get; set; }

        public String ZipFilePath { get; set; }

        public String InstanceFilePath { get; set; }

        public String ObjFilePath { get; set; }

        public String UserId { get; set; }

        public String Result { get; set; }

        public String UploadId { get; set; }
                
    }
}
