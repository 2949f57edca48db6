function ConfirmDelete() {
	return confirm('Delete this record?');
}
