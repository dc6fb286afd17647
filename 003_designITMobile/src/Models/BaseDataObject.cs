/*
 * Base model for app data: each new instance gets a fresh GUID string as its Id in the
 * constructor, alongside timestamps, a version string, title and details.
 */
using designIT_Mobile.Helpers;
using System;

namespace designIT_Mobile.Models
{
    public class BaseDataObject : ObservableObject
    {
        public BaseDataObject()
        {
            Id = Guid.NewGuid().ToString();
        }

        public string Id { get; set; }
        public DateTimeOffset CreatedAt { get; set; }
        public DateTimeOffset UpdatedAt { get; set; }
        public string AzureVersion { get; set; }
        public string Title { get; set; }
        public string Details { get; set; }
    }
}
