namespace Assets.Scripts.Libraries.MyEuropeanaLibrary
{
    /// <summary>
    /// One item of a Europeana search: its id, title, link to its record and the address of its
    /// image (edmIsShownBy). Every value starts as an empty string.
    /// </summary>
    public class EuropeanaItem
    {
        private string id = "";
        private string title = "";
        private string link = "";
        private string edmIsShownBy = "";

        public void setID(string id)
        {
            this.id = id;
        }

        public void setTitle(string title)
        {
            this.title = title;
        }

        public void setLink(string link)
        {
            this.link = link;
        }

        public void setEdmIsShownBy(string edmIsShownBy)
        {
            this.edmIsShownBy = edmIsShownBy;
        }

        public string getTitle()
        {
            return title;
        }

        public string getLink()
        {
            return link;
        }

        public string getEdmIsShownBy()
        {
            return edmIsShownBy;
        }
    }
}
