/*
 * A dialog view model holds a BasisDto and offers quarters 1 to 4, with the quarter choice visible
 * only for PeriodenwertJ bases. Its setters notify only on real change, and the default action
 * confirms and closes. The window class just loads its XAML.
 */
using System;
using System.Collections.Generic;

using System.Windows;
using System.Windows.Controls;

using Telrovik.Client.Presentation;
using Telrovik.Client.Presentation.Windows;
using Telrovik.BusinessObjects.Controlling.Finanzcontrolling;

namespace Telrovik.Client.Business.Controlling.Umlagen
{
  [CorrespondingView(typeof(UmlageBasisSelectorWindow))]
  internal class UmlageBasisSelector : DialogViewModel
  {
    private BasisDto _basis;
    public BasisDto Basis
    {
      get { return _basis; }
      set
      {
        // ShowQuartal is derived from Basis, so it is notified here too.
        if (_basis == value) return;
        _basis = value;
        OnPropertyChanged("ShowQuartal");
        OnPropertyChanged("Basis");
      }
    }

    private bool _withQuartal;
    public bool WithQuartal
    {
      get { return _withQuartal; }
      set
      {
        if (_withQuartal == value) return;
        _withQuartal = value;
        OnPropertyChanged("WithQuartal");
      }
    }

    private byte _selectedQuartal;
    public byte SelectedQuartal
    {
      get { return _selectedQuartal; }
      set
      {
        if (_selectedQuartal == value) return;
        _selectedQuartal = value;
        OnPropertyChanged("SelectedQuartal");
      }
    }

    public IEnumerable<byte> Quartale { get { return new byte[] { 1, 2, 3, 4 }; } }

    /// <summary>
    /// Reading this needs a non-null Basis.
    /// </summary>
    public bool ShowQuartal { get { return Basis.Type == BasisDto.BasisType.PeriodenwertJ; } }

    public UmlageBasisSelector(BasisDto basis)
    {
      Basis = basis;
    }

    protected override void DefaultAction(object parameter)
    {
      // DialogResult is set before closing so the caller sees true once the window is gone.
      DialogResult = true;
      CloseAction();
    }
  }

  public partial class UmlageBasisSelectorWindow : DialogWindow
  {
    public UmlageBasisSelectorWindow()
    {
      InitializeComponent();
    }
  }
}
