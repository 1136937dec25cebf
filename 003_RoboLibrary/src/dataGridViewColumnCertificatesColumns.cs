/*
 * Column indexes from 0 for a certificates grid: name, import/export button and default checkbox.
 */
namespace RoboLibrary
{
    public enum dataGridViewColumnCertificatesColumns
    {
        CommonName = 0,
        ImportExportButton = 1,
        DefaultCheckBox = 2
    }
}
