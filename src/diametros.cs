/*
 * Loads the Inglesa sheet of book.xls into a grid when the form loads. Each cell click copies that
 * cell's value into the text box passed to the constructor, so the user can pick a diameter from
 * the table.
 */
using System;
using System.Windows.Forms;
using System.Data;
using System.Data.OleDb;

namespace tuberias
{
    public class diametros : Form 
    {
        private DataGridView dataGridView1;
        private TextBox txtDiametro;
        
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region InitializeComponent
        private void InitializeComponent()
        {
            dataGridView1 = new DataGridView();
            ((System.ComponentModel.ISupportInitialize)(dataGridView1)).BeginInit();
            this.SuspendLayout();
            // 
            // dataGridView1
            // 
            dataGridView1.BackgroundColor = System.Drawing.Color.White;
            dataGridView1.ColumnHeadersBorderStyle = DataGridViewHeaderBorderStyle.None;
            dataGridView1.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            dataGridView1.ColumnHeadersVisible = false;
            dataGridView1.GridColor = System.Drawing.Color.Gainsboro;
            dataGridView1.Location = new System.Drawing.Point(12,12);
            dataGridView1.Name = "dataGridView1";
            dataGridView1.RowHeadersBorderStyle = DataGridViewHeaderBorderStyle.None;
            dataGridView1.RowHeadersVisible = false;
            dataGridView1.Size = new System.Drawing.Size(894,534);
            dataGridView1.TabIndex = 0;
            dataGridView1.CellClick += new DataGridViewCellEventHandler(dataGridView1_CellClick);
            // 
            // diametros
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F,13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            ClientSize = new System.Drawing.Size(918,558);
            this.Controls.Add(dataGridView1);
            FormBorderStyle = FormBorderStyle.FixedToolWindow;
            MaximizeBox = false;
            MinimizeBox = false;
            this.Name = "diametros";
            this.Text = "Tabla de Diametros - Serie Inglesa (IPS)";
            this.Load += new System.EventHandler(this.diametros_Load);
            ((System.ComponentModel.ISupportInitialize)(dataGridView1)).EndInit();
            this.ResumeLayout(false);
        }
        #endregion

        System.ComponentModel.IContainer components = null;
        
        /// <summary>
        /// The caller's text box is kept so that cell clicks can write straight back into it.
        /// </summary>
        public diametros(TextBox Diametro)
            {
                txtDiametro = Diametro;
                InitializeComponent();
            }

        private void dataGridView1_CellContentClick(object sender, DataGridViewCellEventArgs e)
        {
        }

        private void diametros_Load(object sender, EventArgs e)
        {
            // HDR=NO keeps the first sheet row as data rather than column names, and IMEX=1 reads
            // mixed-type columns as text.
            using (OleDbConnection connection = new OleDbConnection("provider=Microsoft.Jet.OLEDB.4.0;data source=book.xls;Extended Properties=\"Excel 8.0;HDR=NO;IMEX=1;\""))
            {
            
                connection.Open();
            
                OleDbDataAdapter adapter = new OleDbDataAdapter("SELECT * FROM [Inglesa$]",connection);
            
                DataTable dt = new DataTable();
                adapter.Fill(dt);
                dataGridView1.DataSource = dt.DefaultView;
                DataGridViewCellStyle cellFormat = new DataGridViewCellStyle();
                cellFormat.Font = new System.Drawing.Font(dataGridView1.Font, System.Drawing.FontStyle.Bold);
                // The first two rows and column 2 are bolded. Freezing column 2 keeps it in view
                // while scrolling sideways. The sheet must yield at least two rows and three
                // columns, or these indexers throw.
                dataGridView1.Rows[0].DefaultCellStyle = cellFormat;
                dataGridView1.Rows[1].DefaultCellStyle = cellFormat;
                dataGridView1.Columns[2].DefaultCellStyle = cellFormat;
                dataGridView1.Columns[2].Frozen = true;
            }

        }

        private void dataGridView1_CellClick(object sender, DataGridViewCellEventArgs e)
        {
            // CurrentCell is the clicked cell here, so its value as text replaces the box
            // contents.
            txtDiametro.Text = dataGridView1.CurrentCell.Value.ToString();
        }
    }
}
