/*
 * Tracks open child windows. Forms and CloseAll both work on array copies, because closing a form
 * changes the list through its FormClosed handler.
 */
using System.Collections.Generic;
using System.Windows.Forms;

namespace ShogiExplorer
{
    /// <summary>
    /// 子ウィンドウの一覧. A window leaves the list when it closes.
    /// </summary>
    public class WindowManage
    {
        private readonly List<Form> forms = new List<Form>();

        public IEnumerable<Form> Forms => forms.ToArray();

        public void Add(Form form)
        {
            forms.Add(form);
            form.FormClosed += (s, e) => forms.Remove(form);
        }

        public void CloseAll()
        {
            // Iterating the live list would fail, since each Close runs the handler that removes
            // that form.
            foreach (Form form in forms.ToArray())
            {
                form.Close();
            }
        }
    }
}
