namespace Data
{
    /// <summary>
    /// The themes of the exhibits, in Greek. TagsΕΝ holds the same themes in English at the same
    /// positions, so a value cast from one enum to the other names the same theme.
    /// </summary>
    public enum TagsGRDefault
    {
        NONE,
        Ιστορία,
        Τέχνη,
        Πόλεμος,
        Φύση,
        Αρχιτεκτονική,
        Πρόσωπα,
        Θρησκεία,
        Αθλητισμός,
        Μυθολογία,
        Επανάσταση
    }
}
