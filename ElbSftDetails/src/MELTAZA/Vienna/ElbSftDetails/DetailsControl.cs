/*
 * Builds a 365 by 173 pixel WinForms user control as a grid with three columns. The wide left
 * column holds ten rows of text. A 60-pixel column holds the medical device image across the first
 * two rows, and a 60-pixel symbol column spans all ten rows. The constructor builds every control
 * through InitializeComponent, with layout suspended until all of them are added.
 */
using System.Drawing;
using System.Windows.Forms;
using System.Resources;
using System.ComponentModel;

namespace MELTAZA.Vienna.ElbSftDetails 
{
	/// <summary>
	/// Shows the product, licence, reference, version, UDI and address texts beside fixed symbol
	/// images. The host program sets all texts through the public labels.
	/// </summary>
	public class DetailsControl : System.Windows.Forms.UserControl
	{
		private System.Windows.Forms.PictureBox PictureBoxCE;

		/// <summary>
		/// Dispose releases this container only when it is not null.
		/// </summary>
		private System.ComponentModel.IContainer components;
		/// <summary>
		/// These labels are public so the host can set their Text. Until it does, they show the
		/// designer's placeholder texts.
		/// </summary>
		public System.Windows.Forms.Label LabelStreet;
		public System.Windows.Forms.Label LabelCountry;
		public System.Windows.Forms.Label LabelPLZCity;
		public System.Windows.Forms.Label LabelVersion;
		public System.Windows.Forms.Label LabelProduct;
		public System.Windows.Forms.Label LabelCompanyName;
		public System.Windows.Forms.Label LabelAdressHead;
		private System.Windows.Forms.PictureBox PictureBoxWhiteFactory;
		private System.Windows.Forms.TableLayoutPanel tableLayoutPanelMain;
		private System.Windows.Forms.PictureBox pictureBoxFactory;
		private System.Windows.Forms.PictureBox pictureBoxBook;
		private System.Windows.Forms.TableLayoutPanel TableLayoutPanelSymbols;
		private System.Windows.Forms.TableLayoutPanel tableLayoutPanelUDI;
		private System.Windows.Forms.TableLayoutPanel tableLayoutPanelREF;
		private System.Windows.Forms.PictureBox PictureBoxUDI;
		private System.Windows.Forms.PictureBox pictureBoxREF;
		public Label LabelUDI;
		/// <summary>
		/// Sits in its own two-column panel beside the REF image, as LabelUDI sits beside the UDI
		/// image.
		/// </summary>
		public Label LabelPkz;
		/// <summary>
		/// Placed in the symbol column, under the white factory image, rather than in the text
		/// column.
		/// </summary>
		public Label LabelProdDate;
		/// <summary>
		/// Takes row 1, which gets 26 percent of the height, the largest share of any text row.
		/// </summary>
		public Label LabelLicense;
		private PictureBox pictureBoxMedicalDevice;

		public DetailsControl()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// When this is false, the managed container is left alone.
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			// Runs whether disposing is true or false, so the base cleanup is never skipped.
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.tableLayoutPanelMain = new System.Windows.Forms.TableLayoutPanel();
			this.LabelCountry = new System.Windows.Forms.Label();
			this.LabelPLZCity = new System.Windows.Forms.Label();
			this.LabelStreet = new System.Windows.Forms.Label();
			this.LabelCompanyName = new System.Windows.Forms.Label();
			this.LabelAdressHead = new System.Windows.Forms.Label();
			this.tableLayoutPanelUDI = new System.Windows.Forms.TableLayoutPanel();
			this.LabelUDI = new System.Windows.Forms.Label();
			this.LabelVersion = new System.Windows.Forms.Label();
			this.TableLayoutPanelSymbols = new System.Windows.Forms.TableLayoutPanel();
			this.LabelProdDate = new System.Windows.Forms.Label();
			this.LabelProduct = new System.Windows.Forms.Label();
			this.tableLayoutPanelREF = new System.Windows.Forms.TableLayoutPanel();
			this.LabelPkz = new System.Windows.Forms.Label();
			this.LabelLicense = new System.Windows.Forms.Label();
			this.PictureBoxUDI = new System.Windows.Forms.PictureBox();
			this.pictureBoxFactory = new System.Windows.Forms.PictureBox();
			this.PictureBoxCE = new System.Windows.Forms.PictureBox();
			this.pictureBoxBook = new System.Windows.Forms.PictureBox();
			this.PictureBoxWhiteFactory = new System.Windows.Forms.PictureBox();
			this.pictureBoxREF = new System.Windows.Forms.PictureBox();
			this.pictureBoxMedicalDevice = new System.Windows.Forms.PictureBox();
			this.tableLayoutPanelMain.SuspendLayout();
			this.tableLayoutPanelUDI.SuspendLayout();
			this.TableLayoutPanelSymbols.SuspendLayout();
			this.tableLayoutPanelREF.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.PictureBoxUDI)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.pictureBoxFactory)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.PictureBoxCE)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.pictureBoxBook)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.PictureBoxWhiteFactory)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.pictureBoxREF)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.pictureBoxMedicalDevice)).BeginInit();
			this.SuspendLayout();
			// 
			// tableLayoutPanelMain
			// 
			this.tableLayoutPanelMain.ColumnCount = 3;
			this.tableLayoutPanelMain.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
			this.tableLayoutPanelMain.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 60F));
			this.tableLayoutPanelMain.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 60F));
			this.tableLayoutPanelMain.Controls.Add(this.LabelCountry, 0, 9);
			this.tableLayoutPanelMain.Controls.Add(this.LabelPLZCity, 0, 8);
			this.tableLayoutPanelMain.Controls.Add(this.LabelStreet, 0, 7);
			this.tableLayoutPanelMain.Controls.Add(this.LabelCompanyName, 0, 6);
			this.tableLayoutPanelMain.Controls.Add(this.LabelAdressHead, 0, 5);
			this.tableLayoutPanelMain.Controls.Add(this.tableLayoutPanelUDI, 0, 4);
			this.tableLayoutPanelMain.Controls.Add(this.LabelVersion, 0, 3);
			this.tableLayoutPanelMain.Controls.Add(this.TableLayoutPanelSymbols, 2, 0);
			this.tableLayoutPanelMain.Controls.Add(this.LabelProduct, 0, 0);
			this.tableLayoutPanelMain.Controls.Add(this.tableLayoutPanelREF, 0, 2);
			this.tableLayoutPanelMain.Controls.Add(this.LabelLicense, 0, 1);
			this.tableLayoutPanelMain.Controls.Add(this.pictureBoxMedicalDevice, 1, 0);
			this.tableLayoutPanelMain.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.tableLayoutPanelMain.Location = new System.Drawing.Point(0, 0);
			this.tableLayoutPanelMain.Name = "tableLayoutPanelMain";
			this.tableLayoutPanelMain.RowCount = 10;
			this.tableLayoutPanelMain.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 8F));
			this.tableLayoutPanelMain.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 26F));
			this.tableLayoutPanelMain.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 11F));
			this.tableLayoutPanelMain.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 9F));
			this.tableLayoutPanelMain.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 11F));
			this.tableLayoutPanelMain.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 7F));
			this.tableLayoutPanelMain.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 7F));
			this.tableLayoutPanelMain.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 7F));
			this.tableLayoutPanelMain.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 7F));
			this.tableLayoutPanelMain.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 7F));
			this.tableLayoutPanelMain.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
			this.tableLayoutPanelMain.Size = new System.Drawing.Size(365, 173);
			this.tableLayoutPanelMain.TabIndex = 3;
			// 
			// LabelCountry
			// 
			this.LabelCountry.AutoSize = true;
			this.LabelCountry.Dock = System.Windows.Forms.DockStyle.Fill;
			this.LabelCountry.Location = new System.Drawing.Point(7, 158);
			this.LabelCountry.Margin = new System.Windows.Forms.Padding(7, 0, 0, 0);
			this.LabelCountry.Name = "LabelCountry";
			this.LabelCountry.Size = new System.Drawing.Size(238, 15);
			this.LabelCountry.TabIndex = 16;
			this.LabelCountry.Text = "LabelCountry";
			this.LabelCountry.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// LabelPLZCity
			// 
			this.LabelPLZCity.AutoSize = true;
			this.LabelPLZCity.Dock = System.Windows.Forms.DockStyle.Fill;
			this.LabelPLZCity.Location = new System.Drawing.Point(7, 146);
			this.LabelPLZCity.Margin = new System.Windows.Forms.Padding(7, 0, 0, 0);
			this.LabelPLZCity.Name = "LabelPLZCity";
			this.LabelPLZCity.Size = new System.Drawing.Size(238, 12);
			this.LabelPLZCity.TabIndex = 15;
			this.LabelPLZCity.Text = "LabelPLZCity";
			this.LabelPLZCity.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// LabelStreet
			// 
			this.LabelStreet.AutoSize = true;
			this.LabelStreet.Dock = System.Windows.Forms.DockStyle.Fill;
			this.LabelStreet.Location = new System.Drawing.Point(7, 134);
			this.LabelStreet.Margin = new System.Windows.Forms.Padding(7, 0, 0, 0);
			this.LabelStreet.Name = "LabelStreet";
			this.LabelStreet.Size = new System.Drawing.Size(238, 12);
			this.LabelStreet.TabIndex = 14;
			this.LabelStreet.Text = "LabelStreet";
			this.LabelStreet.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// LabelCompanyName
			// 
			this.LabelCompanyName.AutoSize = true;
			this.LabelCompanyName.Dock = System.Windows.Forms.DockStyle.Fill;
			this.LabelCompanyName.Location = new System.Drawing.Point(7, 122);
			this.LabelCompanyName.Margin = new System.Windows.Forms.Padding(7, 0, 0, 0);
			this.LabelCompanyName.Name = "LabelCompanyName";
			this.LabelCompanyName.Size = new System.Drawing.Size(238, 12);
			this.LabelCompanyName.TabIndex = 13;
			this.LabelCompanyName.Text = "LabelCompanyName";
			this.LabelCompanyName.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// LabelAdressHead
			// 
			this.LabelAdressHead.AutoSize = true;
			this.LabelAdressHead.Dock = System.Windows.Forms.DockStyle.Fill;
			this.LabelAdressHead.Location = new System.Drawing.Point(0, 110);
			this.LabelAdressHead.Margin = new System.Windows.Forms.Padding(0);
			this.LabelAdressHead.Name = "LabelAdressHead";
			this.LabelAdressHead.Size = new System.Drawing.Size(245, 12);
			this.LabelAdressHead.TabIndex = 12;
			this.LabelAdressHead.Text = "LabelAdressHead";
			this.LabelAdressHead.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// tableLayoutPanelUDI
			// 
			this.tableLayoutPanelUDI.ColumnCount = 2;
			this.tableLayoutPanelUDI.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 30F));
			this.tableLayoutPanelUDI.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
			this.tableLayoutPanelUDI.Controls.Add(this.LabelUDI, 1, 0);
			this.tableLayoutPanelUDI.Controls.Add(this.PictureBoxUDI, 0, 0);
			this.tableLayoutPanelUDI.Dock = System.Windows.Forms.DockStyle.Fill;
			this.tableLayoutPanelUDI.Location = new System.Drawing.Point(0, 91);
			this.tableLayoutPanelUDI.Margin = new System.Windows.Forms.Padding(0);
			this.tableLayoutPanelUDI.Name = "tableLayoutPanelUDI";
			this.tableLayoutPanelUDI.RowCount = 1;
			this.tableLayoutPanelUDI.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
			this.tableLayoutPanelUDI.Size = new System.Drawing.Size(245, 19);
			this.tableLayoutPanelUDI.TabIndex = 10;
			// 
			// LabelUDI
			// 
			this.LabelUDI.AutoSize = true;
			this.LabelUDI.Dock = System.Windows.Forms.DockStyle.Fill;
			this.LabelUDI.Location = new System.Drawing.Point(30, 0);
			this.LabelUDI.Margin = new System.Windows.Forms.Padding(0);
			this.LabelUDI.Name = "LabelUDI";
			this.LabelUDI.Size = new System.Drawing.Size(215, 19);
			this.LabelUDI.TabIndex = 12;
			this.LabelUDI.Text = "LabelUDI";
			this.LabelUDI.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// LabelVersion
			// 
			this.LabelVersion.AutoSize = true;
			this.LabelVersion.Dock = System.Windows.Forms.DockStyle.Fill;
			this.LabelVersion.Location = new System.Drawing.Point(0, 76);
			this.LabelVersion.Margin = new System.Windows.Forms.Padding(0);
			this.LabelVersion.Name = "LabelVersion";
			this.LabelVersion.Size = new System.Drawing.Size(245, 15);
			this.LabelVersion.TabIndex = 9;
			this.LabelVersion.Text = "LabelVersion";
			this.LabelVersion.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// TableLayoutPanelSymbols
			// 
			this.TableLayoutPanelSymbols.ColumnCount = 1;
			this.TableLayoutPanelSymbols.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
			this.TableLayoutPanelSymbols.Controls.Add(this.pictureBoxFactory, 0, 6);
			this.TableLayoutPanelSymbols.Controls.Add(this.PictureBoxCE, 0, 0);
			this.TableLayoutPanelSymbols.Controls.Add(this.pictureBoxBook, 0, 4);
			this.TableLayoutPanelSymbols.Controls.Add(this.PictureBoxWhiteFactory, 0, 2);
			this.TableLayoutPanelSymbols.Controls.Add(this.LabelProdDate, 0, 3);
			this.TableLayoutPanelSymbols.Dock = System.Windows.Forms.DockStyle.Fill;
			this.TableLayoutPanelSymbols.Location = new System.Drawing.Point(305, 0);
			this.TableLayoutPanelSymbols.Margin = new System.Windows.Forms.Padding(0);
			this.TableLayoutPanelSymbols.Name = "TableLayoutPanelSymbols";
			this.TableLayoutPanelSymbols.RowCount = 7;
			this.tableLayoutPanelMain.SetRowSpan(this.TableLayoutPanelSymbols, 10);
			this.TableLayoutPanelSymbols.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 22F));
			this.TableLayoutPanelSymbols.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 2F));
			this.TableLayoutPanelSymbols.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 22F));
			this.TableLayoutPanelSymbols.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 12F));
			this.TableLayoutPanelSymbols.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 21F));
			this.TableLayoutPanelSymbols.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 3F));
			this.TableLayoutPanelSymbols.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 18F));
			this.TableLayoutPanelSymbols.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
			this.TableLayoutPanelSymbols.Size = new System.Drawing.Size(60, 173);
			this.TableLayoutPanelSymbols.TabIndex = 6;
			// 
			// LabelProdDate
			// 
			this.LabelProdDate.AutoSize = true;
			this.LabelProdDate.Dock = System.Windows.Forms.DockStyle.Top;
			this.LabelProdDate.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.LabelProdDate.Location = new System.Drawing.Point(0, 79);
			this.LabelProdDate.Margin = new System.Windows.Forms.Padding(0);
			this.LabelProdDate.Name = "LabelProdDate";
			this.LabelProdDate.Size = new System.Drawing.Size(60, 15);
			this.LabelProdDate.TabIndex = 5;
			this.LabelProdDate.Text = "2023";
			this.LabelProdDate.TextAlign = System.Drawing.ContentAlignment.TopCenter;
			// 
			// LabelProduct
			// 
			this.LabelProduct.AutoSize = true;
			this.LabelProduct.Dock = System.Windows.Forms.DockStyle.Fill;
			this.LabelProduct.Location = new System.Drawing.Point(0, 0);
			this.LabelProduct.Margin = new System.Windows.Forms.Padding(0);
			this.LabelProduct.Name = "LabelProduct";
			this.LabelProduct.Size = new System.Drawing.Size(245, 13);
			this.LabelProduct.TabIndex = 7;
			this.LabelProduct.Text = "LabelProduct";
			// 
			// tableLayoutPanelREF
			// 
			this.tableLayoutPanelREF.ColumnCount = 2;
			this.tableLayoutPanelREF.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 30F));
			this.tableLayoutPanelREF.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
			this.tableLayoutPanelREF.Controls.Add(this.LabelPkz, 1, 0);
			this.tableLayoutPanelREF.Controls.Add(this.pictureBoxREF, 0, 0);
			this.tableLayoutPanelREF.Dock = System.Windows.Forms.DockStyle.Fill;
			this.tableLayoutPanelREF.Location = new System.Drawing.Point(0, 57);
			this.tableLayoutPanelREF.Margin = new System.Windows.Forms.Padding(0);
			this.tableLayoutPanelREF.Name = "tableLayoutPanelREF";
			this.tableLayoutPanelREF.RowCount = 1;
			this.tableLayoutPanelREF.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
			this.tableLayoutPanelREF.Size = new System.Drawing.Size(245, 19);
			this.tableLayoutPanelREF.TabIndex = 8;
			// 
			// LabelPkz
			// 
			this.LabelPkz.AutoSize = true;
			this.LabelPkz.Dock = System.Windows.Forms.DockStyle.Fill;
			this.LabelPkz.Location = new System.Drawing.Point(30, 0);
			this.LabelPkz.Margin = new System.Windows.Forms.Padding(0);
			this.LabelPkz.Name = "LabelPkz";
			this.LabelPkz.Size = new System.Drawing.Size(215, 19);
			this.LabelPkz.TabIndex = 12;
			this.LabelPkz.Text = "LabelPkz";
			this.LabelPkz.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// LabelLicense
			// 
			this.LabelLicense.AutoSize = true;
			this.LabelLicense.Dock = System.Windows.Forms.DockStyle.Fill;
			this.LabelLicense.Location = new System.Drawing.Point(0, 13);
			this.LabelLicense.Margin = new System.Windows.Forms.Padding(0);
			this.LabelLicense.Name = "LabelLicense";
			this.LabelLicense.Size = new System.Drawing.Size(245, 44);
			this.LabelLicense.TabIndex = 17;
			this.LabelLicense.Text = "LabelLicense";
			this.LabelLicense.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// PictureBoxUDI
			// 
			this.PictureBoxUDI.Dock = System.Windows.Forms.DockStyle.Fill;
			this.PictureBoxUDI.Image = global::ElbSftDetails.AboutResources.UDI;
			this.PictureBoxUDI.Location = new System.Drawing.Point(0, 0);
			this.PictureBoxUDI.Margin = new System.Windows.Forms.Padding(0);
			this.PictureBoxUDI.Name = "PictureBoxUDI";
			this.PictureBoxUDI.Size = new System.Drawing.Size(30, 19);
			this.PictureBoxUDI.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
			this.PictureBoxUDI.TabIndex = 0;
			this.PictureBoxUDI.TabStop = false;
			// 
			// pictureBoxFactory
			// 
			this.pictureBoxFactory.Dock = System.Windows.Forms.DockStyle.Fill;
			this.pictureBoxFactory.Image = global::ElbSftDetails.AboutResources.factory;
			this.pictureBoxFactory.Location = new System.Drawing.Point(0, 140);
			this.pictureBoxFactory.Margin = new System.Windows.Forms.Padding(0);
			this.pictureBoxFactory.Name = "pictureBoxFactory";
			this.pictureBoxFactory.Size = new System.Drawing.Size(60, 33);
			this.pictureBoxFactory.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
			this.pictureBoxFactory.TabIndex = 4;
			this.pictureBoxFactory.TabStop = false;
			// 
			// PictureBoxCE
			// 
			this.PictureBoxCE.BackColor = System.Drawing.SystemColors.Window;
			this.PictureBoxCE.Dock = System.Windows.Forms.DockStyle.Fill;
			this.PictureBoxCE.Image = global::ElbSftDetails.AboutResources.CE_Symbol;
			this.PictureBoxCE.Location = new System.Drawing.Point(0, 0);
			this.PictureBoxCE.Margin = new System.Windows.Forms.Padding(0);
			this.PictureBoxCE.Name = "PictureBoxCE";
			this.PictureBoxCE.Size = new System.Drawing.Size(60, 38);
			this.PictureBoxCE.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
			this.PictureBoxCE.TabIndex = 1;
			this.PictureBoxCE.TabStop = false;
			// 
			// pictureBoxBook
			// 
			this.pictureBoxBook.Dock = System.Windows.Forms.DockStyle.Fill;
			this.pictureBoxBook.Image = global::ElbSftDetails.AboutResources.book;
			this.pictureBoxBook.Location = new System.Drawing.Point(0, 99);
			this.pictureBoxBook.Margin = new System.Windows.Forms.Padding(0);
			this.pictureBoxBook.Name = "pictureBoxBook";
			this.pictureBoxBook.Size = new System.Drawing.Size(60, 36);
			this.pictureBoxBook.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
			this.pictureBoxBook.TabIndex = 3;
			this.pictureBoxBook.TabStop = false;
			// 
			// PictureBoxWhiteFactory
			// 
			this.PictureBoxWhiteFactory.BackColor = System.Drawing.SystemColors.Window;
			this.PictureBoxWhiteFactory.Dock = System.Windows.Forms.DockStyle.Fill;
			this.PictureBoxWhiteFactory.Image = global::ElbSftDetails.AboutResources.factory_white;
			this.PictureBoxWhiteFactory.Location = new System.Drawing.Point(0, 41);
			this.PictureBoxWhiteFactory.Margin = new System.Windows.Forms.Padding(0);
			this.PictureBoxWhiteFactory.Name = "PictureBoxWhiteFactory";
			this.PictureBoxWhiteFactory.Size = new System.Drawing.Size(60, 38);
			this.PictureBoxWhiteFactory.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
			this.PictureBoxWhiteFactory.TabIndex = 2;
			this.PictureBoxWhiteFactory.TabStop = false;
			// 
			// pictureBoxREF
			// 
			this.pictureBoxREF.Image = global::ElbSftDetails.AboutResources.REF;
			this.pictureBoxREF.Location = new System.Drawing.Point(0, 0);
			this.pictureBoxREF.Margin = new System.Windows.Forms.Padding(0);
			this.pictureBoxREF.Name = "pictureBoxREF";
			this.pictureBoxREF.Size = new System.Drawing.Size(30, 19);
			this.pictureBoxREF.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
			this.pictureBoxREF.TabIndex = 0;
			this.pictureBoxREF.TabStop = false;
			// 
			// pictureBoxMedicalDevice
			// 
			this.pictureBoxMedicalDevice.Image = global::ElbSftDetails.AboutResources.EU_2017__745_MDR__Medical_Device_Zeichenfläche_1;
			this.pictureBoxMedicalDevice.Location = new System.Drawing.Point(245, 0);
			this.pictureBoxMedicalDevice.Margin = new System.Windows.Forms.Padding(0);
			this.pictureBoxMedicalDevice.Name = "pictureBoxMedicalDevice";
			this.tableLayoutPanelMain.SetRowSpan(this.pictureBoxMedicalDevice, 2);
			this.pictureBoxMedicalDevice.Size = new System.Drawing.Size(60, 40);
			this.pictureBoxMedicalDevice.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
			this.pictureBoxMedicalDevice.TabIndex = 18;
			this.pictureBoxMedicalDevice.TabStop = false;
			// 
			// DetailsControl
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.AutoScroll = true;
			this.Controls.Add(this.tableLayoutPanelMain);
			this.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.Name = "DetailsControl";
			this.Size = new System.Drawing.Size(365, 173);
			this.tableLayoutPanelMain.ResumeLayout(false);
			this.tableLayoutPanelMain.PerformLayout();
			this.tableLayoutPanelUDI.ResumeLayout(false);
			this.tableLayoutPanelUDI.PerformLayout();
			this.TableLayoutPanelSymbols.ResumeLayout(false);
			this.TableLayoutPanelSymbols.PerformLayout();
			this.tableLayoutPanelREF.ResumeLayout(false);
			this.tableLayoutPanelREF.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.PictureBoxUDI)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.pictureBoxFactory)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.PictureBoxCE)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.pictureBoxBook)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.PictureBoxWhiteFactory)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.pictureBoxREF)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.pictureBoxMedicalDevice)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion
	}
}
